/*
 * Shows a warning by setting its text and activating its own GameObject; hiding deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningScreen : MonoBehaviour {
    public Text warningText;

    public void showWarningWindow(string str){
        warningText.text = str;
        this.gameObject.SetActive(true);
    }
    public void hideWarningWindow(){
        this.gameObject.SetActive(false);
    }
}
