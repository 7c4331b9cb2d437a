/*
 * Each frame, shows the gold held by the GameStatus object in this Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePanelUpdater : MonoBehaviour {

    private GameObject go;

	void Start () {
        go = GameObject.Find("GameStatus");
	}
	
	void Update () {
	
        if (go==null)
        {
            Debug.LogError("Failed to find an object named 'GameStatus'");
            // Disabling stops Update, so the error is logged once.
            enabled = false;
            return;
        }

        GameStatus status = go.GetComponent<GameStatus>();
        GetComponent<Text>().text = "Gold: " + status.getGold();
    }
}
