using System.Collections.Generic;
using UnityEngine;
/*
*   This class manages the interactions between Prefabs and the battle manager
*   Each prefab manages its own inherent animation when designated by the Battle Manager
*/

public class Missile : MonoBehaviour {
    public float missileSpeed;
    private string targetString;
    private float finalSpeed;
    public float lifeTime;
    private Transform missileTransform;
    private int direction = 1;
    private bool alive = true;
    [SerializeField]
    private string missileName;
    //For the chance of effects to strike, if true, effects that are said will have a chance of 100% to be applied
    //if false, effects will have a 50% chance to be cast
    public GameObject spriteChild; //child of the missile prefab because missiles have intrinsic sound effects for each type
    private bool chance = true;
    private int effectTurns;
    private bool collided;
    private bool canBounce;
    private string potionEffect;
    private bool isSpin;

    public static List<Missile> missileList = new List<Missile>();
    private float damage;
    private bool isStuck;
    private Transform transformParent;
    private bool dead;
    private GameStatus gameStatus;
    private bool interrupt;
    private bool stop;
    private int isMagic;

    public bool update(float deltaTime) {
        lifeTime += deltaTime; //Each missile has a life time value that should not exceed 10 seconds
        if (lifeTime > 10f) {
            dead = true; //Dead updates in BattleManager
            ObjectPooler.Destroy(gameObject); //Destroy the missile on no collision to ensure no missiles stay forever
            return false;
        }

        if (stop || missileTransform == null) { //Stop everything when missile is destroyed
            return true;
        }

        if (missileSpeed != 0f) { //If missile has speed, move the transform and apply the speed property specified
            missileTransform.position = new Vector2((missileTransform.position.x) + (deltaTime * missileSpeed * direction), missileTransform.position.y);
            if (isSpin) {
                missileTransform.Rotate(Vector3.back, deltaTime * 1000);
            }
        }
        if (isStuck) { //Items that become stuck in the missile, allow the missile to stay with the player until destroyed
            missileTransform.position = transformParent.position;
        }
        return true;
    }
    public void stickTo(Transform transformParent) { //Allow the missile to stick in a player and become immobilized
        isStuck = true;
        this.transformParent = transformParent;
        GetComponent<Transform>().SetParent(transformParent);
    }
    public void setChance(bool chance) { //This has its use in status effects applied from weapons. I.e. if the player has the sleep wand equipped, the chance of sleep effect will be 1 (true)
        this.chance = chance;
    }
    public void castMissile(GameStatus gameStatus, string target, string missileName, float damage, int direction, int effectTurns, int isMagic) { //This is the var values to setup a missile
        this.gameStatus = gameStatus;
        this.isMagic = isMagic; //Just signals if the missile is a spell or a physical projectile
        lifeTime = 0f; //Set the life time to 0
        stop = false; //reset changes to missile.
        collided = false;
        isSpin = false;
        interrupt = false;
        dead = false;
        targetString = target; //save parameters
        this.missileName = missileName;
        this.damage = damage;
        this.effectTurns = effectTurns;
        this.direction = direction;
        setBounce();
        setUpType();
        missileTransform.localScale = new Vector3(1 * direction, 1, 1); //scale to the correct direction with -1
        if (spriteChild != null) { //Set activite child sprite
            spriteChild.SetActive(true);
        }
        if (transform.childCount != 0) { //Set activite child prefab
            missileTransform.gameObject.SetActive(true);
        }
        missileList.Add(this); //add to the missile list for the BattleManager
    }
    private void setUpType() {
        switch (missileName) {
            case "armor":
                isSpin = true;
                interrupt = true;
                damage = 10 + gameStatus.getLuck();
                break;
            case "weapon":
                isSpin = true;
                interrupt = true; //weapons should interrupt an actor
                damage = 20 + gameStatus.getLuck();
                break;
            case "ring":
                isSpin = true;
                break;
            case "helmet":
                isSpin = true;
                damage = 5 + gameStatus.getLuck();
                break;
        }
    }
    public void spin() { //allow the missile to spin for effect procs
        isSpin = true;
    }
    private void setBounce() {
        switch(missileName) {
            case "fireball":{canBounce = true; break;}
            case "energyball":{canBounce = true; break;}
            case "thunderball":{canBounce = true; break;}
            case "poisonball":{canBounce = true; break;}
            case "sing":{canBounce = true; break;}
            case "weaken":{canBounce = true; break;}
            case "frostball":{canBounce = true; break;}
            case "slash":{canBounce = true; break;}
            default: {canBounce = false; break;}
        }
    }
    private void Awake() {
        missileTransform = GetComponent<Transform>(); //missileTransform is for the parent transform and spriteChid is for Animation.
        if (missileTransform.childCount > 0) {
            spriteChild = missileTransform.GetChild(0).gameObject;
            spriteChild.SetActive(true); //Ensures sprite is active for future throwing events.
        }
    }
    public Transform getChildSprite() { //Call the child sprite to show on missile casting
        return spriteChild.GetComponent<Transform>();
    }
    public void fetchSprite() { //Fetch the sprite of the missile prefab to show in battle window on cast
        if (spriteChild != null) {
            Transform childTransform = spriteChild.GetComponent<Transform>();
            childTransform.SetParent(missileTransform);
            childTransform.SetAsFirstSibling(); //Put child at beginning of draw order
            childTransform.rotation = Quaternion.identity;
            childTransform.localScale = new Vector3(1,1,1);
        }
    }

    void OnDisable() { //Remove the missile from the missile list when it is disabled
        missileList.Remove(this);
    }

    public void bounceMissile() {
        stop = false;
        direction *= -1;
        lifeTime = 0f;
        missileTransform.localScale = new Vector3(1 * direction, 1, 1); //resume missile speed for bouncing
        if (targetString == "Opponent") {
            targetString = "Player";
        } else {
            targetString = "Opponent";
        }
    }
    public void setPotionEffect(string effect) { //Call effect of potion when potion ball touches player
        Debug.Log("MISSILE IS A POTION WITH EFFECT: " + effect);
        potionEffect = effect;
    }
    public int getMissileDamage() {
        return 17;
    }
    private void createSplashEffect(string effect) { //This method creates splash effects after collision from missiles
        Debug.Log("Create explosion: " + effect + "ExplosionPrefab");
        GameObject explosion;
        try { //explosion prefabs such as poisonExplosionPrefab, or fireExplosionPrefab, or throwableExplosionPrefab (which is just a poof visual effect)
            explosion = ObjectPooler.instantiate(effect + "ExplosionPrefab");
            explosion.transform.position = missileTransform.position;
            explosion.SetActive(true);
            dead = true; //Since this method is the final visual for a collision, the missile can be destroye
        } catch (System.Exception) { //If the prefab isn't found, log an error message
            Debug.Log("ERROR EXPLOSION PREFAB NOT FOUND");
        }
    }
    private void OnTriggerEnter2D(Collider2D col) {
        if (collided) {return;} //Table only allows for one collision per missile instance.
        Transform playerTransform = col.gameObject.GetComponent<Transform>();
        if (col.tag == targetString) { //if "player" and "throwable" collides and player is the target - this is the only collision that the missile listens for.
            Debug.Log("COLLISION DETECTED MISSILE");
            stop = true;
            Player player = playerTransform.GetComponent<Player>();
            if (canBounce && player.isBounce()) {
                player.bounce(missileName);
                bounceMissile();
                return;
            }
            createCollisionEffect(playerTransform);
        }
    }
    public void createCollisionEffect(Transform playerTransform) {
        Player player = playerTransform.GetComponent<Player>();
        collided = true;
        switch (missileName) {
        case "potion": //Potions should show the both prefabs and then set the player's effect
            spriteChild.SetActive(false);
            createSplashEffect("throwable");
            createSplashEffect(potionEffect); //Add a littler explosion sprite for different events of potion collision
            int potionEffectTurns = 0;
            switch (potionEffect) {
                case "heal": potionEffectTurns = 0; break;
                case "mana": potionEffectTurns = 0; break;
                case "cure": potionEffectTurns = 0; break;
                case "haste": potionEffectTurns = 2; break;
                case "poisonball": potionEffectTurns = 5; break;
                case "fireball": potionEffectTurns = 3; break;
                case "weaken": potionEffectTurns = 3; break;
                case "frostball": potionEffectTurns = 2; break;
                case "experience": potionEffectTurns = 0; break;
                case "power": potionEffectTurns = 3; break;
            }
            player.setEffect(potionEffect, potionEffectTurns);
            Debug.Log("Create Potion Effect: " + potionEffect + "length: " + potionEffectTurns);
            player.playSound("missile_collision_0", 0.1f);
            break;
        case "bomb": //Bombs will explode and damage the player hp for a large amount
            spriteChild.SetActive(false);
            createSplashEffect("throwable"); //sprite after explosion
            createSplashEffect("bomb"); //call the bomb explosion
            player.applyDamage((int)damage, "orange", "bomb", 0);
            break;
        case "spear": //Spears should stick to the enemy or player until they are destroyed
            spriteChild.GetComponent<Transform>().SetParent(playerTransform.GetChild(0));
            createSplashEffect("throwable");
            player.applyDamage((int)damage, "white", "spear", 0);
            player.playSound("missile_collision_0", 0.1f);
            break;
        default:
            if (spriteChild != null) {
                spriteChild.SetActive(false);
            }
            player.playSound("missile_collision_0", 0.1f);
            createSplashEffect(missileName);
            if (chance) { //Check if the chance for this missile is set to apply the effect.
                player.setEffect(missileName, effectTurns);
            }
            string hitEffectType = string.Empty;
            switch (missileName) { //This switch statement picks the hit effect type shown when the damage is applied
                case "sing": hitEffectType = "sing"; break;
                case "pickpocket": break;
                default: hitEffectType = "missile"; break;
            }
            player.applyDamage((int)damage, "white", hitEffectType, isMagic); //apply damage to player.
            if (interrupt) { //Significant effects such as weapons or armor will interrupt casting because of higher energy of throw
                player.interrupt();
                createSplashEffect("throwable");
                player.toss0();
            }
            break;
        }
        ObjectPooler.Destroy(gameObject);
    }
}
