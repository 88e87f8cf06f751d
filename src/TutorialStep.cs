/*
 * Slides one tutorial panel in from beyond the right anchor and out past the left anchor, showing
 * its expert or novice text, and tells its manager when it has left.
 */
using UnityEngine;
using TMPro;

public class TutorialStep : MonoBehaviour {


    public TutorialManager tutorialManager;

    public TextMeshPro proTutorial;
    public TextMeshPro noviceTutorial;
    public TutorialStep nextStep;


    public void show(bool showExpert)
    {
        // When both fields reference the same label, that label is always shown.
        if(proTutorial!=noviceTutorial)
        {
            proTutorial.gameObject.SetActive(showExpert);
            noviceTutorial.gameObject.SetActive(!showExpert);
        }
        else
        {
            proTutorial.gameObject.SetActive(true);
        }
        // Starts 5 units right of the right anchor, then eases to local x 0 over 0.5 seconds.
        transform.position = transform.position.MoveXTo(tutorialManager.rightAnchor.transform.position.x +5);
        LeanTween.moveLocalX(gameObject, 0, .5f).setEase(LeanTweenType.easeOutQuad);

    }

    public void hide()
    {
       // The manager is told only after the 0.5 second slide finishes.
       LeanTween.moveX(gameObject, tutorialManager.leftAnchor.transform.position.x-6, .5f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=> { tutorialManager.tutorialFinished(this); });
    }
}
