/*
 * Deactivates its GameObject on wake unless the static test mode flag is set.
 */
using UnityEngine;

public class TestObject : MonoBehaviour {
    void Awake () {
        if(!GameStatus.testMode){
            this.gameObject.SetActive(false);
        }
    }
}
