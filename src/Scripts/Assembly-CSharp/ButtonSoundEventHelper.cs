/*
 * Plays the shared UI tap sound each time the Button on the same object is clicked, as long as
 * this component is enabled, and removes that listener when destroyed.
 */
using AUDIO;
using UnityEngine.UI;

public class ButtonSoundEventHelper : UnityEngine.MonoBehaviour
{
	private Button button { get; set; }

	private void Start()
	{
		button = GetComponent<Button>();
		button.onClick.AddListener(PlayAudioClicked);
	}

	private void OnDestroy()
	{
		button.onClick.RemoveListener(PlayAudioClicked);
	}

	private void PlayAudioClicked()
	{
		if (enabled)
            AudioManager.PlayUITapSound();
	}
}
