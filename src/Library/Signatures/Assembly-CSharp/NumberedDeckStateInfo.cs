/*
 * Holds the unlocked, mid-game and solved state of one numbered deck and reports changes through
 * callbacks. Each setter ignores an assignment of the current value. Otherwise it calls its own
 * callback first, then the shared stateChanged. The constructor listens on EventPrefs under a key
 * built from the deck's id and seed. Each notification on that key reloads midGame from the stored
 * bool, and the finalizer removes the listener.
 */
using System; using System.Collections; using System.Collections.Generic; using UnityEngine; using Bramerix.Scripts; using Library.Scripts.Utils; using Random = System.Random;

public class NumberedDeckStateInfo {
	private bool m_unlocked;
	private bool m_midGame;
	private bool m_solved;

	/// <summary>
	/// The key is built from deckDetails and deckNumber, so both must be assigned before
	/// AddListener runs. The callbacks are still null here, so the initial assignments fire
	/// nothing.
	/// </summary>
	public NumberedDeckStateInfo(NumberedDeckDetails deckDetails, int deckNumber, bool unlocked, bool midGame, bool solved) {
		this.deckDetails = deckDetails;
		this.deckNumber = deckNumber;
		this.unlocked = unlocked;
		this.midGame = midGame;
		this.solved = solved;
		
		EventPrefs.AddListener(GetEventPrefsId(), GameSaved, false);
	}

	public NumberedDeckDetails deckDetails { get; private set; }
	public int deckNumber { get; private set; }
	/// <summary>
	/// locked is the inverse of unlocked, so setting it fires unlockChanged and stateChanged in the
	/// same way.
	/// </summary>
	public bool locked { get {return !unlocked;} set {unlocked = !value;} }
	
	public bool unlocked {
		get {return m_unlocked;}
		set {
			if (m_unlocked == value) {
				return;
			}
			
			m_unlocked = value;
			
			if (unlockChanged != null) {
				unlockChanged(this, value);
			}
			
			if (stateChanged != null) {
				stateChanged(this);
			}
		}
	}
	
	public Action<NumberedDeckStateInfo, bool> unlockChanged { get; set; }
	
	public bool midGame {
		get {return m_midGame;}
		set {
			if (m_midGame == value) {
				return;
			}
			
			m_midGame = value;
			
			if (midGameChanged != null) {
				midGameChanged(this, value);
			}
			
			if (stateChanged != null) {
				stateChanged(this);
			}
		}
	}
	
	public Action<NumberedDeckStateInfo, bool> midGameChanged { get; set; }

	public bool solved {
		get {return m_solved;}
		set {
			if (m_solved == value) {
				return;
			}
			
			m_solved = value;
			
			if (solveChanged != null) {
				solveChanged(this, value);
			}
			
			if (stateChanged != null) {
				stateChanged(this);
			}
		}
	}
	
	public Action<NumberedDeckStateInfo, bool> solveChanged { get; set; }

	public Action<NumberedDeckStateInfo> stateChanged { get; set; }
	
	~NumberedDeckStateInfo() {
		EventPrefs.RemoveListener(GetEventPrefsId(), GameSaved);
	}
	
	private void GameSaved(string id) {
		midGame = EventPrefs.GetBool(id, false);
	}
	
	private string GetEventPrefsId() {
		return UpDownManager.getEventPrefsSeededSaveName(deckDetails.id, deckDetails.NumberedDeckToSeed(deckNumber));
	}
}
