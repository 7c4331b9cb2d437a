/*
 * Spawns an enemy image under parentTransform and fills an info panel with the enemy's name, its
 * ToString text and status-effect icons. Awake caches the Image of each child of effectPanel and
 * hides it, so instantiate relies on Awake having run. instantiate then matches the passed effect
 * images to those cached slots by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLoader : MonoBehaviour 
{
	GameObject imagePrefab;
	public Transform parentTransform;
	public GameObject panel;
	public Text nameText;
	public Text specsText;
	public GameObject effectPanel;
	Transform effectPanelTransform;

	Transform transform;

	Image[] images;


	// Use this for initialization
	void Awake ()
    {
        effectPanelTransform = effectPanel.GetComponent<Transform>();
        transform = GetComponent<Transform>();
        // The slots follow child order, so effectImages entry i drives child i and may have no
        // more entries than there are children.
        images = new Image[effectPanelTransform.childCount];
        for (int i = 0; i < effectPanelTransform.childCount; i++)
        {
            images[i] = effectPanelTransform.GetChild(i).GetComponent<Image>();
            effectPanelTransform.GetChild(i).gameObject.SetActive(false);
        }
	}

    public void instantiate(GameObject imagePrefab, Enemy enemy, Image[] effectImages)
    {
        this.imagePrefab = imagePrefab;
        GameObject image = Instantiate(imagePrefab);
        rePosition(image.GetComponent<Transform>(), parentTransform);
        // A null array leaves the slots untouched: hidden after Awake, or as an earlier call left
        // them.
        if (effectImages != null)
        {
            for (int i = 0; i < effectImages.Length; i++)
            {
                if (effectImages[i].enabled)
                {
                    images[i].sprite = effectImages[i].sprite;
                    images[i].gameObject.SetActive(true);
                }
                else
                {
                    images[i].gameObject.SetActive(false);
                }
            }
        }
        nameText.text = enemy.enemyName;
        specsText.text = enemy.ToString();
        panel.SetActive (true);

    }

    public void pause()
    {
        Debug.Break();
    }

	/// <summary>
	/// Parents first, then copies the parent's world position and its local scale onto the child.
	/// </summary>
	void rePosition(Transform child, Transform parent)
	{
		child.SetParent (parent);
		child.position = parent.position;
		child.localScale = parent.localScale;
	}

}
