/*
 * Shows a book: sets its title and picture, then activates its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookScreen : MonoBehaviour
{
    public Text title;
    public Image picture;

    public void readBook(string name, Sprite picture)
    {
        title.text = name;
        this.picture.sprite = picture;
        gameObject.SetActive(true);
    }
}
