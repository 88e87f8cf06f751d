/*
 * Runs a chain of tutorial panels over a fading backdrop. showTutorial disables back navigation,
 * fades the backdrop in if it is hidden and shows the indexed step in its expert or novice form,
 * while Update counts the time since that step appeared. nextStep hides the current step only once
 * that time exceeds tapDelayTime. Each step reports back through tutorialFinished after its hide
 * animation; that saves a completion flag and then either deals and starts step 0, shows the
 * step's nextStep or ends the tutorial. setExpert and setNovice persist the chosen level and skip
 * the delay.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class TutorialManager : MonoBehaviour {

    public GameObject leftAnchor;
    public GameObject rightAnchor;
    public UpDownManager manager;
    [Header("-------------------------------------------------------------")]
    [Space(4)]



    public TutorialStep[] tutorials;
    public tk2dSprite backdrop;
    [Header("-------------------------------------------------------------")]
    [Space(4)]

    public float tapDelayTime;

    /// <summary>
    /// Seconds since the current step appeared; -1 stops the count.
    /// </summary>
    public float timeFromShow;
    string currentTutorial;
    private bool currentlyExpert;
    TutorialStep currentStep;
    /// <summary>
    /// Set while step 9 is showing, so its completion leads to step 0 instead of nextStep.
    /// </summary>
    bool showingQuestion;
    public TWButton nextStepButton;
	// Use this for initialization
	void Start () {
        currentlyExpert = ObscuredPrefs.GetBool("expertTutorial", false);
        timeFromShow = -1;
    }
	
	// Update is called once per frame
	void Update () {
 
		if(timeFromShow>=0)
        {
            timeFromShow = timeFromShow + Time.deltaTime;
        }

	}


    /// <summary>
    /// saveName becomes the completion key; an empty name means no flag is saved.
    /// </summary>
    public void showTutorial(int tutorial, string saveName = "")
    {
        NoodleBackHandler.instance.backEnabled = false;
        currentTutorial = saveName;
        if(!backdrop.gameObject.activeSelf)
        {
            backdrop.gameObject.SetActive(true);
            backdrop.color = Color.clear;
            LeanTween.value(backdrop.gameObject, backdrop.color, new Color(0,0,0,.49f), .3f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((Color val) => { backdrop.color = val; });
        }
        showingQuestion = false;
        nextStepButton.enable();
        // Step 9 disables the backdrop button until setExpert or setNovice enables it again.
        if(tutorial == 9)
        {
           showingQuestion =true;
            backdrop.gameObject.GetComponent<TWButton>().disable();
        }
        tutorials[tutorial].gameObject.SetActive(true);
        currentStep = tutorials[tutorial];
        currentStep.show(currentlyExpert);
        timeFromShow = 0;
    }

    /// <summary>
    /// Taps within tapDelayTime of a step appearing are ignored.
    /// </summary>
    void nextStep()
    {
        
        if(timeFromShow>tapDelayTime)
        {
            currentStep.hide();
            // Reaching tutorials[4] disables nextStepButton, and the next showTutorial enables it
            // again.
            if (currentStep == tutorials[4])
            {
                nextStepButton.disable();
            }
        }

    }

    void setExpert()
    {
        backdrop.gameObject.GetComponent<TWButton>().enable();
        currentlyExpert = true;
        ObscuredPrefs.SetBool("expertTutorial", currentlyExpert);
        ObscuredPrefs.Save();
        // Doubling the delay makes nextStep pass its check whenever tapDelayTime is positive, e.g.
        // 0.5 becomes 1.0 > 0.5.
        timeFromShow = tapDelayTime*2;
        nextStep();
    }
    void setNovice()
    {
        backdrop.gameObject.GetComponent<TWButton>().enable();
        currentlyExpert = false;
        ObscuredPrefs.SetBool("expertTutorial", currentlyExpert);
        ObscuredPrefs.Save();
        timeFromShow = tapDelayTime*2;
        nextStep();
    }

    /// <summary>
    /// Called by a step once its slide-out completes.
    /// </summary>
    public void tutorialFinished(TutorialStep tutorial)
    {
        tutorial.gameObject.SetActive(false);
        if(currentTutorial!=string.Empty)
        {
            ObscuredPrefs.SetBool(currentTutorial, true);
        }
        // After the level question, the manager deals and the tutorial restarts at step 0 under
        // the key doneTut_Main.
        if(showingQuestion)
        {
            manager.dealTutorial();
            showTutorial(0, "doneTut_Main");
        }
        else if(tutorial.nextStep!=null)
        {
            timeFromShow = 0;
            currentStep = tutorial.nextStep;
            currentStep.gameObject.SetActive(true);
            currentStep.show(currentlyExpert);
        }
        else
        {
            endTutorial();
        }
    }

    void endTutorial()
    {
        // The backdrop is deactivated only when its fade-out completes, and back navigation stays
        // off after the main tutorial.
        LeanTween.value(backdrop.gameObject, backdrop.color, Color.clear, .3f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((Color val) => { backdrop.color = val; }).setOnComplete(() => { backdrop.gameObject.SetActive(false); if (currentTutorial != "doneTut_Main") { NoodleBackHandler.instance.backEnabled = true; } });
       // getHints runs at once, before the fade finishes.
       if(currentTutorial == "doneTut_Main")
        {
            manager.getHints();
        }
        timeFromShow = -1;
    }


}
