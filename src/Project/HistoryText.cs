using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop up text that appears whenever something of interest happens in the game.
/// Floating Text does the same thing, but comes as a float.
/// </summary>
public class HistoryText : MonoBehaviour
{
    /// <summary>
    /// The display text.
    /// </summary>
    public Text text;

    /// <summary>
    /// Essentially the color and FPS of the text as it appears.
    /// </summary>
    private Animator animator;

    private float totalTime;
    private bool isOpen;
    private float lifeTime = 5f;

    // Start is called before the first frame update
    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Time dependent function that must be running in background. Hides the text after a time limit.
    /// </summary>
    public void update(float deltaTime)
    {
        if (!isOpen)
        {
            return;
        }

        totalTime = totalTime + deltaTime;

        if (totalTime >= lifeTime)
        {
            totalTime = 0;
            hide();
        }
    }

    /// <summary>
    /// Adds a line of text in any color.
    /// </summary>
    public void update(string str, string color)
    {
        // Ignore empty messages
        if (str == string.Empty || str == null)
        {
            return;
        }

        // Str modifiers.

        if (color == "yellow")
        {
            color = "#FFE945FF";
        }

        if (color == null)
        {
            text.text = string.Format("{0}\n{1}", str, text.text);
        }
        else
        {
            text.text = string.Format("<color=\"{2}\">{0}</color>\n{1}", str, text.text, color);
        }
        show();
    }

    /// <summary>
    /// Shows to the screen.
    /// </summary>
    public void show()
    {
        totalTime = 0;
        gameObject.SetActive(true);
        isOpen = true;
    }

    /// <summary>
    /// Removes from the screen.
    /// </summary>
    private void hide()
    {
        gameObject.SetActive(false);
        isOpen = false;
    }
}
