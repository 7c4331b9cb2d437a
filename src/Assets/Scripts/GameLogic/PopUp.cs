/*
 * An animator state behaviour whose state-enter hook does nothing.
 */
using UnityEngine;

public class PopUp : StateMachineBehaviour {
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

    }
}
