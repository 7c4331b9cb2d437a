/*
 * Button handlers for one player. Each action forwards to the Player component on playerObj, but
 * only on that player's turn. Otherwise it logs an error and does nothing. Start caches the
 * components and sets facingDirection to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public GameObject playerObj;
    private Transform playerTransform;

    private Player player;
    public GameObject gameMenu;
    public AudioSource audioSource;
    private int facingDirection;

    void Start()
    {
        playerTransform = playerObj.GetComponent<Transform>();
        player = playerObj.GetComponent<Player>();
        facingDirection = 1;
    }

    /// <summary>
    /// Wraps a given object directly. It sets facingDirection to -1, where Start sets 1.
    /// </summary>
    public PlayerController(GameObject gameObject)
    {
        playerObj = gameObject;
        playerTransform = playerObj.GetComponent<Transform>();
        player = playerObj.GetComponent<Player>();
        facingDirection = -1;
    }

    public void attack()
    {
        if (!player.isTurn())
        {
            Debug.Log("Error: Not your turn yet");
            return;
        }
        player.attack();
    }

    public void shout()
    {
        if (!player.isTurn())
        {
            Debug.Log("Error: Not your turn yet");
            return;
        }
        player.shout();
    }

    public void block()
    {
        if (!player.isTurn())
        {
            Debug.Log("Error: Not your turn yet");
            return;
        }
        player.block();
    }

    public void sleep()
    {
        if (!player.isTurn())
        {
            Debug.Log("Error: Not your turn yet");
            return;
        }
        player.sleep();
    }
}
