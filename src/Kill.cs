using UnityEngine;

//This script spawns an explosion prefab when a player enters the Dead state

public class Kill : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		GameObject explosion = Instantiate(Resources.Load("Spells/Explosions/deadExplosionPrefab")) as GameObject; //Instantiate prefab in battle window

        explosion.transform.SetParent(animator.transform.parent);
        if (animator.GetInteger("Dead") == 1) {
            explosion.transform.localScale = new Vector3(-1, 1, 1);
        }

        explosion.transform.position = animator.transform.parent.position;
	}

}
