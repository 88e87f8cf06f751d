/*
 * Opens and closes the achievements panel over the main menu. show pushes hide onto the back
 * stack, hides the menu, redraws the current page of the achievement handler, and tweens the panel
 * in after a 0.5 s delay. Back input stays disabled until playDealAfterDelay turns it on again at
 * that same 0.5 s mark. hide pops the stack, slides the panel down, and deactivates it when the
 * tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using AUDIO;
public class AchievementsListManager : MonoBehaviour {

  public UpDownManager manager;
  public MainMenuManager mainMenu;
  public GameObject content;
  public AchievementHandler achievements;
  public bool visible;

  public void show()
  {
    NoodleBackHandler.instance.PushToBackStack(hide);
    NoodleBackHandler.instance.backEnabled = false;

    visible = true;
    mainMenu.hideMenu(0f);

    content.SetActive(true);

    achievements.renderPage();

    // The panel starts below its resting place, lowered by the options hide offset plus 32 and at
    // double scale, so the two tweens lift it and shrink it into place together.
    content.transform.localPosition = content.transform.localPosition.MoveYTo(-1*(32+iPhoneXAdjust.optionsHideY));
    content.transform.localScale = new Vector3(2,2,2);

    LeanTween.moveLocalY(content,1,0.5f).setDelay(0.5f).setEase(LeanTweenType.easeOutExpo);
    LeanTween.scale(content,new Vector3(1,1,1),0.5f).setDelay(0.5f).setEase(LeanTweenType.easeOutExpo);

    StartCoroutine(playDealAfterDelay(.5f));
  }

  public void hide()
  {
    NoodleBackHandler.instance.PopStack();
    NoodleBackHandler.instance.backEnabled=false;


    LeanTween.moveLocalY(content,-18,0.3f).setOnStart(() => {
			AudioManager.PlayDrop();
    }).setOnComplete( () => {
      content.SetActive(false);
      visible = false;
    }).setEase(LeanTweenType.easeInExpo);

    mainMenu.showMenu(0.4f, true);
  }

  IEnumerator playDealAfterDelay(float delay)
  {
    yield return new WaitForSeconds(delay);

    AudioManager.PlayDeal();

    NoodleBackHandler.instance.backEnabled=true;
  }




}
