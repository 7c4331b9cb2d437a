/*
 * Loads the Gladiators scene once loadGame has been called and the load text is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitialLoadScreen : MonoBehaviour 
{

    public GameObject loadText;

    bool startGame;
	
    public void showLoad()
    {
        loadText.SetActive(true);
    }
	// Update is called once per frame
	void Update () 
	{
        if (startGame)
        {
            // Stays pending while the text is hidden, so showLoad and loadGame may run in either
            // order.
            if (loadText.activeSelf)
            {
                SceneManager.LoadScene("Gladiators");
                startGame = false;
            }
            
        }

	}

    public void loadGame()
    {
        startGame = true;

    }


}
