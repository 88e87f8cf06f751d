/*
 * Shows or hides a blocking object together with its waiting animation, as StoreKitManager does
 * around a pending purchase; isShowing reports the block's own active flag.
 */
using UnityEngine;

public class PurchasingBlock : MonoBehaviour {

    public GameObject block;
    public waitingAnimator waiting;

    public void show() {
        block.SetActive(true);
        waiting.playAnimation();
    }

    public void hide() {
        block.SetActive(false);
        waiting.stopAnimation();
    }

    public bool isShowing() {
        return block.activeSelf;
    }

}
