/*
 * Scrolls each renderer's texture horizontally at its own speed, using a time counter that the
 * caller advances.
 */
using UnityEngine;

public class scroll : MonoBehaviour
{
    public float [] speed; 
    public Renderer [] renderer;
    float time;
    // Use this for initialization
    void Start ()
    {
        time = Time.time;

    }

    /// <summary>
    /// This is called by other code, not by Unity. With time 2 and speed 0.5 the offset is 1, and
    /// speed needs one entry per renderer.
    /// </summary>
    public void update (float deltaTime) {
        time += deltaTime;
        for(int i=0;i<renderer.Length;i++){
            renderer[i].material.mainTextureOffset = new Vector2 (time*speed[i], 0f);
        }
    }

}
