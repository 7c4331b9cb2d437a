using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI class that displays current gold, only used on the Map Screen.
/// </summary>
public class Gold : MonoBehaviour
{

    /// <summary>
    /// Connects to gameStatus in order to fetch the current quantity of gold.
    /// </summary>
    GameObject gameStatusObj;
    GameStatus gameStatus;
    Transform gameStatusTransform;

    private Text goldText;

    // Use this for initialization
    void Start()
    {
        gameStatusObj = GameObject.Find("GameStatus");
        gameStatusTransform = gameStatusObj.transform;
        gameStatus = gameStatusTransform.GetComponent<GameStatus>();

        goldText = transform.GetChild(0).GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        goldText.text = gameStatus.getGold().ToString();
    }
}
