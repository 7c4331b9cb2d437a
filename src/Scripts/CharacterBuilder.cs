/*
 * Builds a layered character from nine child body-part renderers and keeps their sprites, colours,
 * size, sorting layer and visibility in step with a SavedCharacterDisplay and GameStatus. It works
 * either on UI Images (isImage) or on SpriteRenderers. initiate fills the part arrays from the
 * first nine children and must run before any other part access; updateSprites runs it on first
 * use, and setUpReference runs it directly. Bosses skip all part handling. The short public
 * methods forward to the Player or its opponent, and several swap part colours for temporary
 * transformations.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterBuilder : MonoBehaviour {

    public GameStatus gameStatus;
    public bool isImage = false, isPlayer = false;
    public Player player;

    /// <summary>
    /// Indexed by child position. Slot 1 takes the eye colour, slots 2, 3 and 5 take the hair
    /// colour, and slot 3 is the part hidden when hidesHair is set.
    /// </summary>
    SpriteRenderer[] bodySprite = new SpriteRenderer[9];
    Image[] bodyImage = new Image[9];
    SavedCharacterDisplay savedCharacter;
    EnemySlot enemySlot;
    public bool isBoss = false, isCritter = false, isInitiated = false;
    /// <summary>
    /// Local scale of part 0 at set-up time. Every part is later scaled from this one value.
    /// </summary>
    Vector3 initialSize;
    public bool isBattle = false;

    Inventory inv;

    /// <summary>
    /// Caches the first nine children in hierarchy order, so the GameObject needs at least nine
    /// children. Bosses return before isInitiated is set, so their arrays stay empty.
    /// </summary>
    void initiate()
    {
		// Outside BattleScene, the image path also hides part 3 when hidesHair is set.
		isBattle = gameStatus.scene == "BattleScene";

        if (isBoss)
        {
            return;
        }
        if (isPlayer)
        {
            savedCharacter = gameStatus.getPlayerSavedCharacter();
            if(inv != null) {
                inv = gameStatus.inventory.GetComponent<Transform>().GetComponent<Inventory>();
            }
        }
        if (isImage)
        {
            for(int i = 0; i < bodyImage.Length; i++)
            {
                Transform child = GetComponent<Transform>().GetChild(i);
                bodyImage[i] = child.GetComponent<Image>();
            }
            initialSize = bodyImage[0].GetComponent<Transform>().localScale;
        }
        else
        {
            for (int i = 0; i < bodySprite.Length; i++)
            {
                Transform child = GetComponent<Transform>().GetChild(i);
                bodySprite[i] = child.GetComponent<SpriteRenderer>();
            }
            initialSize = bodySprite[0].GetComponent<Transform>().localScale;

            //only flip enemies
            if (!isPlayer)
            {
                // Mirrors non-player sprites on x, so an enemy faces the opposite way to the
                // player.
                Transform thisTransform = GetComponent<Transform>();
                thisTransform.localScale = new Vector2(thisTransform.localScale.x * -1, thisTransform.localScale.y);
            }
            
        }
        
        isInitiated = true;
    }
    
    public void updateSize()
    {
        if (isBoss)
        {
            return;
        }
        // Grows linearly with strength: 15 strength gives 1 + 0.5 × 0.25 = 1.125. At 30 or more it
        // is capped at 1.25. Only the upper end is clamped.
        float sizeMultiplier = 0.0f;
        if (isPlayer)
        {
            sizeMultiplier = 1 + (gameStatus.getStrength() / 30.0f) * 0.25f;
        }
        else
        {
		    sizeMultiplier = 1 + (gameStatus.currentEnemy.strength / 30.0f) * 0.25f;
        }
        if (sizeMultiplier >= 1.25f)
        {
            sizeMultiplier = 1.25f;
        }

        // Lifts the parts as they grow, so they stay grounded. For example, 1.125 gives 0.15 ×
        // 0.125 = 0.01875, and the cap gives 0.0375.
        float verticalOffset = 0.15f * (sizeMultiplier - 1);

        if (isImage)
        {
            for (int i = 0, length = bodyImage.Length; i < length; i++)
            {
                Transform bodyPartTransform = bodyImage[i].GetComponent<Transform>();
                // Each part is placed at x 0, so any earlier x offset on a child is overwritten.
                bodyPartTransform.localPosition = new Vector2(0, verticalOffset);
                bodyPartTransform.localScale = new Vector3(initialSize.x * sizeMultiplier, initialSize.y * sizeMultiplier, initialSize.z * sizeMultiplier);
            }
        }
        else
        {
            for (int i = 0, length = bodySprite.Length; i < length; i++)
            {
                Transform bodyPartTransform = bodySprite[i].GetComponent<Transform>();
                bodyPartTransform.localPosition = new Vector2(0, verticalOffset);
                bodyPartTransform.localScale = new Vector3(initialSize.x * sizeMultiplier, initialSize.y * sizeMultiplier, initialSize.z * sizeMultiplier);
            }
        }
    }

    public void pierce()
    {
        player.getOpponent().setPierceEffect();
    }

    public void backStab()
    {
        player.getOpponent().setBackStabEffect();
    }

    public void updateSprites()
    {
        if (!isInitiated)
        {
            // Fills the part arrays before they are read. For bosses this runs on every call,
            // because initiate never marks them as initiated.
            initiate();
        }
        if (isBoss)
        {
            return;
        }

        if (isImage)
        {
            for (int i = 0; i < bodyImage.Length; i++)
            {
                GameObject thisBodyPart = bodyImage[i].transform.gameObject;
                // A null sprite for a slot hides that part. The part is re-shown on a later call
                // once a sprite is present again.
                bodyImage[i].sprite = savedCharacter.getSprite(i);

                if(bodyImage[i].sprite == null)
                {
                    //hide this body part
                    if (thisBodyPart.activeSelf)
                    {
                        thisBodyPart.SetActive(false);
                    }
                    continue;
                }

                // On the image path, hair is hidden for hidesHair only outside battle. The sprite
                // path below hides it in every scene.
                if (!isBattle && savedCharacter.hidesHair && i == 3)
				{
					//hide it
					if (thisBodyPart.activeSelf)
					{
						thisBodyPart.SetActive(false);
					}
					continue;
				}

                //unhide it if it was preiously hidden
                if (!thisBodyPart.activeSelf)
                {
                    thisBodyPart.SetActive(true);
                }

                //color hair and eyes
                if (i == 1)
                {
                    //colour eyes
                    bodyImage[i].color = savedCharacter.getEyeColor();
                }
                else if (i == 2 || i == 3 || i == 5)
                {
                    //colour hair
                    bodyImage[i].color = savedCharacter.getHairColor();
                }
            }
        }
        else
        {
            for (int i = 0; i < bodySprite.Length; i++)
            {
                GameObject thisBodyPart = bodySprite[i].gameObject;
                bodySprite[i].sprite = savedCharacter.getSprite(i);

                if (bodySprite[i].sprite == null)
                {
                    //hide this body part
                    if (thisBodyPart.activeSelf)
                    {
                        thisBodyPart.SetActive(false);
                    }
                    continue;
                }

                if (savedCharacter.hidesHair && i == 3)
                {
                    //hide it
                    if (thisBodyPart.activeSelf)
                    {
                        thisBodyPart.SetActive(false);
                    }
                    continue;
                }

                //unhide it if it was preiously hidden
                if (!thisBodyPart.activeSelf)
                {
                    thisBodyPart.SetActive(true);
                }

                //color hair and eyes
                if (i == 2 || i == 3 || i == 5)
                {
                    //colour hair
                    bodySprite[i].color = savedCharacter.getHairColor();
                }
                else if (i == 1)
                {
                    //colour eyes
                    bodySprite[i].color = savedCharacter.getEyeColor();
                }
            }
            // Passes the recoloured renderers to the Player after each refresh. This happens on
            // the sprite path only.
            player.updatePicture(bodySprite);
        }
    }

    /// <summary>
    /// The scene's own gameStatus must already be set, because initiate reads gameStatus.scene.
    /// </summary>
    public void setUpReference(SavedCharacterDisplay savedCharacter)
    {
        this.savedCharacter = savedCharacter;
        initiate();
        updateSprites();
    }

    public void setUpReference(GameStatus gameStatus, SavedCharacterDisplay savedCharacter, EnemySlot enemySlot)
    {
        this.gameStatus = gameStatus;
        this.savedCharacter = savedCharacter;
        this.enemySlot = enemySlot;
        initiate();
        updateSprites();
    }

    public void bringToFront()
    {
        // Part 0 is still null in image mode or before initiate, so nothing is changed in those
        // cases.
        if(bodySprite[0] == null)
        {
            return;
        }
	    for (int i = 0; i < bodySprite.Length; i++)
	    {
		    bodySprite[i].sortingLayerName = "GladiatorFront";
	    }
    }

    public void brintToBack()
    {
        if (bodySprite[0] == null)
        {
            return;
        }
        for (int i = 0; i < bodySprite.Length; i++)
        {
            bodySprite[i].sortingLayerName = "Gladiator";
        }
    }

    public void bash()
    {
        player.createSplashEffect("bashGroundExplosionPrefab", transform);
        player.getOpponent().setBashEffect();
    }

    public void makeDustFart()
    {
        player.initDust(transform);
    }

    public void transformBerserk()
    {
        // Berserk tints the body red and the eyes black. revertFromBerserk restores white and the
        // saved eye colour.
        bodySprite[0].color = new Color32(255, 0, 0, 255);
        bodySprite[1].color = new Color32(0, 0, 0, 255);
    }
    public void transformStrengthen()
    {
        Debug.Log("TRANSFORM STRENGHTEN SavedCharacter" + savedCharacter);
        bodySprite[1].color = new Color32(255, 255, 255, 255);
		// Slots 2, 3 and 5 use the getHairColor(5) variant. revertFromStrenghten puts back the
		// default hair colour and the eye colour on the same slots.
		bodySprite[2].color = savedCharacter.getHairColor(5);
		bodySprite[3].color = savedCharacter.getHairColor(5);
        bodySprite[5].color = savedCharacter.getHairColor(5);
    }
    public void revertFromStrenghten()
    {
        Debug.Log("SavedCharacter" + savedCharacter);
        bodySprite[1].color = savedCharacter.getEyeColor();
        bodySprite[2].color = savedCharacter.getHairColor();
        bodySprite[3].color = savedCharacter.getHairColor();
        bodySprite[5].color = savedCharacter.getHairColor();
    }
    
    public void revertFromBerserk()
    {
        bodySprite[0].color = new Color32(255, 255, 255, 255);
        bodySprite[1].color = savedCharacter.getEyeColor();
    }

    public void killPlayer()
    {
        player.killPlayerAnimation();
    }

    public void revert()
    {
        // Restores every part from the saved character, which also clears tints set by the
        // transform methods.
        updateSprites();
    }

    public void miss()
    {
        player.miss();
    }

    public void hitOpponent()
    {
        player.hitPlayer();
    }

    public void criticalHit()
    {
        player.critPlayer();
    }

    public void moveBack()
    {
        player.move("back");
    }

    public void hideEnemy()
    {
        // Critters return before their slot is hidden. Sprite-based enemies only have their slot
        // hidden, with no recolour.
        if (isCritter)
        {
            return;
        }
        if (enemySlot != null)
        {
            enemySlot.hideSlot();
        }

        if (isBoss)
        {
            // A boss is blacked out through an Image on this GameObject, not through its parts.
            GetComponent<Transform>().GetComponent<Image>().color = new Color32(0, 0, 0, 255);
            return;
        }

        if (isImage)
        {
            for (int i = 0; i < bodyImage.Length; i++)
            {

                bodyImage[i].color = new Color32(0, 0, 0, 255);
            }
        }
    }

    public void unhideEnemy()
    {
        Debug.Log("UNLOCKING ENEMY");
        if (isBoss)
        {
            Debug.Log("UNLOCKING BOSSSSSSS");
            // unhideEnemy, unlike hideEnemy, does not touch enemySlot or check isCritter.
            GetComponent<Transform>().GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            return;
        }

        if (isImage)
        {
            for (int i = 0; i < bodyImage.Length; i++)
            {

                bodyImage[i].color = new Color32(255, 255, 255, 255);
            }
        }
    }

    public void hitGround()
    {
        player.createSplashEffect("hitGroundExplosionPrefab");
        player.playSound("smash");
        player.playSound("gruntsound");
        player.gameStatus.shakeCameraVertical();
    }

    void rotate(Transform bodyPart, int index)
    {
        // Mirrors only parts 3, 4, 5 and 7 on x.
        if (index == 3 || index == 4 || index == 5 || index == 7)
        {
            bodyPart.localScale = new Vector2(bodyPart.localScale.x * -1, bodyPart.localScale.y);
        }
    }


}//end CharacterBuilder
