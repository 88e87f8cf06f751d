using UnityEngine;

public interface IAnimatorStateEnterHandler {
	void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
}

public interface IAnimatorStateExitHandler {
	void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
}
