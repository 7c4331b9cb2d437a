/*
 * Empty MonoBehaviour with an explicit constructor and an empty Start.
 */
using UnityEngine;

public class FetchText : MonoBehaviour {

    public FetchText() { }

    void Start() { }
}
