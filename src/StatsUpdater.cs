using UnityEngine;
using UnityEngine.UI;

public class StatsUpdater : MonoBehaviour {
    //scripts for setting up the stats page

    public GameStatus gameStatus;

    public Image mainAttributeImage;
    public Image[] attributeBackgroundImage = new Image[3];
    

    private bool isCreated;

    public Sprite[] sprite = new Sprite[3]; //three class sprites

    void OnEnable()
    {// called once the page is opened
        // Returns only when gameStatus is missing on the first opening. Once isCreated is set,
        // this check never returns.
        if (gameStatus == null && !isCreated)
        {//error
            return;
        }
        // Every background is cleared first so that only one stays highlighted across openings.
        for (int i = 0; i < attributeBackgroundImage.Length; i++)
        {//set normal class background color to white
            attributeBackgroundImage[i].color = new Color(1, 1, 1);
        }
        
        // Warrior uses slot 0 and Rogue uses slot 1. Any other class string uses slot 2, so both
        // arrays need three entries.
        switch (gameStatus.getClass())
        {//background color of the selected class
            case "Warrior":
                attributeBackgroundImage[0].color = new Color(1, 0.3f, 0.3f);
                mainAttributeImage.sprite = sprite[0];
                break;

            case "Rogue":
                attributeBackgroundImage[1].color = new Color(1, 0.3f, 0.3f);
                mainAttributeImage.sprite = sprite[1];
                break;

            default:
                attributeBackgroundImage[2].color = new Color(1, 0.3f, 0.3f);
                mainAttributeImage.sprite = sprite[2];
                break;
        }

        isCreated = true;
    }
}
