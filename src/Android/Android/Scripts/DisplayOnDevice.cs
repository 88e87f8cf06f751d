/*
 * Shows this GameObject in Awake only on the device kind its flags select. iPhone X is checked
 * before iPad, and every other device hides it.
 */
using UnityEngine;

public class DisplayOnDevice : MonoBehaviour {
	[SerializeField] private bool m_iPhoneX;
	[SerializeField] private bool m_iPadNew;
	
	private bool iPhoneX { get { return m_iPhoneX; } }
	private bool iPadNew { get { return m_iPadNew; } }

	void Awake () {
		if( Platform.isiPhoneX() ) {
			gameObject.SetActive(iPhoneX);
		}
		else if (Platform.isiPad()) {
			gameObject.SetActive(iPadNew);
		}
		else {
			gameObject.SetActive( false );
		}
	}
}
