/*
 * Holds a player reference and sprite storage: four body-part slots, four equipment slots and
 * eight saved sprites.
 */
using UnityEngine ;

public class CharacterBuild : MonoBehaviour {
	public Player player;
		
	private SpriteRenderer[] bodyPart = new SpriteRenderer[4];
	private SpriteRenderer[] equipmentPart = new SpriteRenderer[4];
	private Sprite[] savedSprites = new Sprite[8];
	private Sprite[] equipmentSprite;
	public bool isImage;
	private Sprite[] eyes;
}
