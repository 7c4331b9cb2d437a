using UnityEngine;
using UnityEngine.UI;

public class DayDisplay : MonoBehaviour
{
    public GameStatus gameStatus;
    public Text dayText;
    private bool firstGame = true;

    public void setFirstGame(bool firstGame)
    {
        this.firstGame = firstGame;
    }

    void OnEnable()
    {
        show();
    }

    void Start()
    {
        show(); // again once GameStatus has loaded the saved day
    }

    void show()
    {
        int day = gameStatus.getDayCount();
        // the first game opens on the intro: its first day is not announced
        dayText.text = (firstGame && day == 1) ? string.Empty : "Day " + day;
    }
}
