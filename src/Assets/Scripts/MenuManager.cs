/*
 * Keeps one menu open at a time: ShowMenu closes currentMenu, then opens and remembers the given
 * one. The named Show methods send the game-over, win, finished and dialog menus through it, and
 * ShowGameOverMenu writes the reason of death before switching.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public Menu currentMenu;
    public Menu gameOverMenu, winMenu, gameFinishedMenu, dialogMenu;
    public GameObject continueButton;
    public Text reasonOfDeathText;

    public void ShowMenu(Menu menu)
    {
        if (currentMenu != null)
        {
            currentMenu.isOpen = false;
        }
        currentMenu = menu;
        currentMenu.isOpen = true;
    }

    public void ShowGameOverMenu()
    {
        reasonOfDeathText.text = GameStatus.getReasonOfDeath();
        ShowMenu(gameOverMenu);
    }

    public void ShowWinMenu()
    {
        ShowMenu(winMenu);
    }

    public void ShowGameFinished()
    {
        ShowMenu(gameFinishedMenu);
    }

    public void showDialogScreen()
    {
        ShowMenu(dialogMenu);
    }

    public void setNewGame(bool newGame)
    {
        if (continueButton != null)
        {
            continueButton.SetActive(newGame);
        }
    }
}
