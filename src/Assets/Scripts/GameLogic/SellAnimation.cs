/*
 * Exposes a method that destroys the object this component sits on.
 */
using UnityEngine;

public class SellAnimation : MonoBehaviour {

    public void destroy() {
        Destroy(gameObject);
    }
}
