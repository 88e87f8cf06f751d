/*
 * Reports the full-game purchase state by reading the "100GamesWon" flag from EventPrefs, false
 * when unset; the test flags are not read here.
 */
using UnityEngine;
using Library.Scripts.Utils;

public class PurchaseManager : MonoBehaviour {

    public bool                 test;
    public bool                 testAll;

	// Use this for initialization
	void Start () {
		
	}

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isPurchased() {
        return EventPrefs.GetBool("100GamesWon", false);
    }

}
