/*
 * Tracks one timed status on a player. Each instance puts an icon in the player's effect panel
 * and, for some effect names, sets a flag or bounce chance when it is built. addTurn counts it
 * down once per call, and at zero removeEffect undoes the change, destroys or recycles the visual
 * object and takes the instance out of the player's effect list. Hunger effects carry only an icon
 * and no turn count. removeEffect ignores them until removeHunger clears the hunger flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Effect {
    private GameObject effect;
    private GameStatus gameStatus;
    public int turns;
    private int initialTurns;
    public string effectName;
    private GameObject effectImage;
    private Player player;
    private bool isPlayer;
    private List<Effect> effectList;
    private bool isHunger;
    /// <summary>
    /// Hunger variant: the sprite comes from hungerID, and no gameplay state changes. turns and
    /// effect keep their defaults (0 and null).
    /// </summary>
    public Effect(string effectName, int hungerID, GameStatus gameStatus, Player player) //Hunger Effect constructor
    {
        this.isPlayer = player.getIsPlayer();
        this.gameStatus = gameStatus;
        this.effectName = effectName;
        this.player = player;
        this.effectList = player.getEffectList();
        
        GameObject effectImageObject = gameStatus.instantiate(player.effectImagePrefab);
        Transform effectImageTransform = effectImageObject.GetComponent<Transform>();
        // SetParent keeps world scale by default, so the local scale is reset to 1 afterwards to
        // fit the panel.
        effectImageTransform.SetParent(player.effectPanel);
        effectImageTransform.localScale = new Vector3(1, 1, 1);
        effectImageTransform.GetComponent<Image>().sprite = gameStatus.getHungerSprite(hungerID);
        this.effectImage = effectImageObject;
        this.isHunger = true;
    }

    public Effect(GameObject effect, int turns, string effectName, GameStatus gameStatus, Player player) //Default effect construction
    {
        this.isPlayer = player.getIsPlayer();
        this.gameStatus = gameStatus;
        this.effect = effect;
        // initialTurns is kept so that reset() can restore the starting count.
        this.turns = initialTurns = turns;
        this.effectName = effectName;
        this.player = player;
        this.effectList = player.getEffectList();

        GameObject effectImageObject = gameStatus.instantiate(player.effectImagePrefab);
        Transform effectImageTransform = effectImageObject.GetComponent<Transform>();
        effectImageTransform.SetParent(player.effectPanel);
        effectImageTransform.localScale = new Vector3(1, 1, 1);
        effectImageTransform.GetComponent<Image>().sprite = gameStatus.getActionSprite(effectName);
        this.effectImage = effectImageObject;

        // Only these five names change state here. The other names in removeEffect are only
        // reverted by this class.
        switch (effectName) {
            case "magicshield":
                // The side is fixed from isPlayer at construction. removeEffect subtracts the same
                // 30 from the same side.
                if (isPlayer) {
                    gameStatus.chanceToBounce += 30;
                } else {
                    gameStatus.currentEnemy.chanceToBounce += 30;
                }
                break;

            case "weaken":
                player.setWeaken(true);
                break;

            case "breakshield":
                player.setBreakShield(true);
                break;

            case "sing":
                player.setAsleep(true);
                break;

            case "bash":
                player.setStunned(true);
                break;
        }
    }

    /// <summary>
    /// Effect is a plain class, so it passes destruction on to gameStatus.
    /// </summary>
    void Destroy(GameObject gameObject)
    {
        gameStatus.destroy(gameObject);
    }

    public void reset() {
        turns = initialTurns;
    }

    public void reset(int turns) {
        this.turns = turns;
    }

    public override string ToString() {
        return effectName;
    }

    /// <summary>
    /// Example: with turns 2, the first call leaves 1 and returns true. The second call leaves 0,
    /// removes the effect and returns false. A false result means this instance has already been
    /// taken out of effectList.
    /// </summary>
    public bool addTurn() {
        turns--;

        if (turns <= 0) {
            removeEffect();
            return false;
        }
        return true;
    }

    /// <summary>
    /// The flag must be cleared first because removeEffect returns at once while isHunger is true.
    /// </summary>
    public void removeHunger() {
        if (!isHunger) {
            return;
        }
        isHunger = false;
        removeEffect();
    }

    public void removeEffect() {
        if (isHunger) {
            return;
        }
        if (effectImage != null) {
            Destroy(effectImage);
        }

        // Hunger effects have no effect object, so they leave here after the icon is gone and skip
        // the revert switch.
        if (effect == null) {
            effectList.Remove(this);
            return;
        }
        
        Transform effectTransform = effect.GetComponent<Transform>();
        // Objects with a SplashEffect get setLiveOnce instead of going straight back through
        // ObjectPooler.
        if (effectTransform.GetComponent<SplashEffect>() != null) {
            effectTransform.GetComponent<SplashEffect>().setLiveOnce();
        } else {
            ObjectPooler.Destroy(effect);
        }

        switch (effectName) {
            case "berserk":
                gameStatus.revertFromBerserk(0);
                gameStatus.revertFromBerserk(1);
                player.setBerserk(false);
                break;

            case "strenghten":
                gameStatus.revertFromStrengthen(0);
                gameStatus.revertFromStrengthen(1);
                break;

            case "magicshield":
                if (isPlayer) {
                    gameStatus.chanceToBounce -= 30;
                } else {
                    gameStatus.currentEnemy.chanceToBounce -= 30;
                }
                break;
                
            case "frostball":
                player.freeze(false);
                break;

            case "haste":
                player.setHaste(false);
                break;

            case "weaken":
                player.setWeaken(false);
                break;

            case "breakshield":
                player.setBreakShield(false);
                break;

            case "block":
                player.setBlock(false);
                break;

            case "sing":
                player.setAsleep(false);
                break;

            case "bash":
                player.setStunned(false);
                break;
        }

        // This runs for every non-hunger effect after its revert.
        effectList.Remove(this);
    }
}
