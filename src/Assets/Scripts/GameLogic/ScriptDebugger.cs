/*
 * Logs each frame the transform changed. It then clears the flag, so one change logs once.
 */
using UnityEngine;

public class ScriptDebugger : MonoBehaviour {

	void Update () {
			   if (transform.hasChanged) {
					Debug.Log("The transform has changed!");
					transform.hasChanged = false;
			}
	}
}
