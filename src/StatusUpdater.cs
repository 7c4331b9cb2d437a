using UnityEngine;
using UnityEngine.UI;

public class StatusUpdater : MonoBehaviour {
    //script for updating the player status during the dungeon phase

    public Image expBar, hpBar, mpBar, spBar; // stat bar image 
    public Text hpText, mpText, spText; //stat text 
    public GameStatus gameStatus;

    /// <summary>
    /// Values are copied from the bars and texts in gameStatus, so they are only as current as
    /// those. Nothing refreshes them per frame.
    /// </summary>
    public void update()
    { // update called when the left pop up page is opened
        expBar.fillAmount = gameStatus.getExpRatio(); //update from respective values from game status
        hpBar.fillAmount = gameStatus.barHP.fillAmount;
        mpBar.fillAmount = gameStatus.barMP.fillAmount;
        spBar.fillAmount = gameStatus.barSP.fillAmount;
        hpText.text = gameStatus.txtHP.text;
        mpText.text = gameStatus.txtMana.text;
        spText.text = gameStatus.txtStamina.text;
    }
}
