/*
 * Mirrors a character's look onto UI Images: the first six child Images copy six sprite renderers,
 * or, for an opponent, one boss face sprite is shown instead. Child lookups happen once and
 * lazily, so either update overload works even before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class characterPicture : MonoBehaviour {
    private Image[] childImage = new Image[6];
    private Image bossFaceImage;
    private Sprite[] bossFaces;
    private bool initiated;
    public Transform playerCanvas;
    public Player player;
    public bool isOpponent;
    void Start () {
        initiateImages();
    }
    
    public Transform getPlayerCanvas(){
        return this.playerCanvas;
    }
    public void initiateImages(){
        if(initiated) return;
        initiated = true;
        for(int i=0;i<childImage.Length;i++){
            childImage[i] = GetComponent<Transform>().GetChild(i).GetComponent<Image>();
            
        }
        // Only an opponent with exactly seven children gets a boss face; the seventh child holds
        // that Image.
        if(isOpponent && GetComponent<Transform>().childCount == childImage.Length + 1){
            bossFaces = Resources.LoadAll<Sprite>("Sprites/Unit/bossFaces");
            bossFaceImage = GetComponent<Transform>().GetChild(childImage.Length).GetComponent<Image>();
        }  
    }
    /// <summary>
    /// Needs the opponent setup from initiateImages, since only it sets bossFaces and
    /// bossFaceImage; id indexes the loaded face sprites.
    /// </summary>
    public void update(int id){
        initiateImages();
        for(int i=0;i<childImage.Length;i++){
            if(childImage[i] != null){
                Destroy(childImage[i].transform.gameObject);
            }
        }
        bossFaceImage.enabled = true;
        bossFaceImage.sprite = bossFaces[id];
    }

    /// <summary>
    /// The array needs at least six entries, matched by index to the child Images.
    /// </summary>
    public void update(SpriteRenderer[] spriteRenderer){
        initiateImages();
        for(int i=0;i<childImage.Length;i++){
            childImage[i].sprite = spriteRenderer[i].sprite;
            childImage[i].color = spriteRenderer[i].color;
            childImage[i].enabled = spriteRenderer[i].gameObject.activeSelf;
            // Child 3 is shown whenever it has a sprite, even if its renderer is inactive, and
            // takes renderer 2's colour instead of its own.
            if(i==3 && childImage[i].sprite!=null){
                childImage[i].enabled = true;
                childImage[i].color = spriteRenderer[2].color;
            }

        }
    }
}
