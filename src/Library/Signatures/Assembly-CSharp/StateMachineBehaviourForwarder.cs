/*
 * Passes animator state enter and exit callbacks to every matching handler component on the
 * animator's GameObject and its children. The handlers are looked up again on each callback, so
 * components added later are included.
 */
using UnityEngine;

public class StateMachineBehaviourForwarder : StateMachineBehaviour {
	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		foreach (IAnimatorStateEnterHandler stateEnterHandler in animator.GetComponentsInChildren<IAnimatorStateEnterHandler>()) {
			stateEnterHandler.OnStateEnter(animator, stateInfo, layerIndex);
		}
	}

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		foreach (IAnimatorStateExitHandler stateExitHandler in animator.GetComponentsInChildren<IAnimatorStateExitHandler>()) {
			stateExitHandler.OnStateExit(animator, stateInfo, layerIndex);
		}
	}
}
