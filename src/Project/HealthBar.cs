using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI class that displays the current percentage of the character's health.
/// Only available on the battle screen.
/// </summary>
public class HealthBar : MonoBehaviour
{
    /// <summary>
    /// Connects to player in order to fetch the current percentage of their health.
    /// </summary>
    public GameObject playerObject;
    Transform playerTransform;
    private Player player;

    private RectTransform healthBar;
    private float width, height;
    private Image barImage;

    Color32 green, orange, red;

    // Use this for initialization
    void Start()
    {
        playerTransform = playerObject.transform;
        player = playerTransform.GetComponent<Player>();

        healthBar = gameObject.GetComponent<RectTransform>();
        width = healthBar.rect.width;
        height = healthBar.rect.height;

        green = new Color32(0, 255, 0, 255);
        red = new Color32(255, 0, 0, 255);
        orange = new Color32(255, 140, 0, 255);
        barImage = gameObject.GetComponent<Image>();
    }

	// Update is called once per frame
	void Update ()
    {
        float currentRatio = player.getHealth();
        updateColor(currentRatio);
        healthBar.sizeDelta = new Vector2(width * currentRatio, height);
    }

    /// <summary>
    /// Updates the coor of the health bar as the HP falls.
    /// </summary>
    private void updateColor(float ratio)
    {
        if (ratio >= .60f)
        {
            barImage.color = green;
        }
        else if (ratio >= .20f)
        {
            barImage.color = orange;
        }
        else
        {
            barImage.color = red;
        }
    }
}
