using UnityEngine;
using UnityEngine.UI;

public class QuickAnimation :MonoBehaviour {

    public void destroyObject()
    {
        try { //Problems may occur if Object does not contain "Text"
            gameObject.GetComponent<Transform>().GetComponent<Text>().text = "";
        } catch (System.Exception) {

        } finally { //Run no matter what has happend in the try&catch part
            ObjectPooler.Destroy(gameObject);
        }
    }

    public void kill() {
        ObjectPooler.Destroy(gameObject);
    }

    public void hide() {
        gameObject.SetActive(false);
    }
}
