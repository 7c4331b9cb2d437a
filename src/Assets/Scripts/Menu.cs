/*
 * A menu counts as open exactly when its own GameObject is active.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public bool isOpen
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }
}
