/*
 * An animator state behaviour that overrides no callbacks and adds no logic.
 */
using UnityEngine;

public class bash : StateMachineBehaviour {
}
