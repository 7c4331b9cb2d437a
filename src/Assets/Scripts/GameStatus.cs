/*
 * Holds the gladiator game's run state (class, attributes, derived stats, gold, experience,
 * hunger, chapters, enemies, learned actions, trophies) and drives per-frame updates for the
 * fight. Awake reads Actions.json and Trophies.json into the action and trophy lists and applies
 * the sound settings. Start builds sprites and character displays, sets level-1 defaults, then
 * load() overwrites them from PlayerPrefs before branching on the scene string: BattleScene,
 * Palace, or the menu scene. Derived stats are always rebuilt by initiateStats from attributes,
 * per-level factors and item adders. OnDestroy writes everything back to PlayerPrefs, so each
 * scene change is a save-and-reload cycle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
/// <summary>
/// Static fields (sound flags, trophy list, queued objects, death reason) outlive scene loads.
/// Instance fields are rebuilt in every scene from PlayerPrefs.
/// </summary>
public class GameStatus : MonoBehaviour
{
    /// <summary>
    /// Set when opponent 29 is killed in unlockNextOpponent. unPauseDialog reads it to show the
    /// game-finished menu after the closing dialog.
    /// </summary>
    public bool gameIsFinished = false;
    private int critterArrayIndex = 0;
    public Transform[] chapter;
    public TransitionScreen transitionScreen;
    public DayDisplay dayDisplay;
    private TrophyAnimation trophyAnimation;
    /// <summary>
    /// Static so the text set by reasonOfDeath is still there when a later screen calls
    /// getReasonOfDeath.
    /// </summary>
    private static string deathReason;
    /// <summary>
    /// Mirrors the "newLevel" PlayerPrefs key. addExperience sets it, applyAttribute clears it, and
    /// startPalaceScene plays the level-up effect while it is true.
    /// </summary>
    private bool newLevel;   
    public Text testingText;
    public Text playerLevelText;
    public Text opponentLevelText;
    private string playerClass;
    /// <summary>
    /// Holds the threshold for the next level: roughly 25 × level², from (level / 0.2)², so about
    /// 25 at level 1 and 100 at level 2.
    /// </summary>
    private int experienceRequired;
    private int experience;
    /// <summary>
    /// Overwritten by loadStats with a default of 1, so this initial value only lasts until load()
    /// runs.
    /// </summary>
    private int level = 1;
    private double experienceFactor = 0.2;
    private Slider slider;
    private JsonData actionData;
    /// <summary>
    /// load() replaces this with the saved "gold" value, which defaults to 0, so 150 matters only
    /// before load runs.
    /// </summary>
    private int gold = 150; // start gold
    private JsonData trophyData;
    private Sprite[] trophySprites;

    public Text endGameText;

    public int score;
    /// <summary>
    /// Free attribute points. Each level adds 3, addPoint spends them, and resetAttributes gives
    /// back the ones not yet applied.
    /// </summary>
    private int pointsToAllocate;
    /// <summary>
    /// Each group follows one pattern: base value, per-point factor, and item bonus (adder) combine
    /// into the maximum in initiateStats, while current* is the live value that combat and rest
    /// change.
    /// </summary>
    public float health, currentHealth, baseHealth, perLevelHealth, adderHealth;
    public float mana, currentMana, baseMana, perLevelMana, adderMana;
    public float stamina, currentStamina, baseStamina, perLevelStamina, adderStamina;
    public float armor, baseArmor, perLevelArmor, adderArmor;
    public float attack, baseAttack, perLevelAttack, adderAttack;
    public float ability, baseAbility, perLevelAbility, adderAbility;
    public float magicArmor;
    public CharacterBuilder characterBuilderPlayer;
    public CharacterBuilder characterBuilderOpponent;
    public CharacterBuilder characterBuilderPlayerImage;
    public CharacterBuilder characterBuilderOpponentImage;
    /// <summary>
    /// strength is the base attribute including applied points. adderStrength comes from items.
    /// tempAdderStrength counts points added in the Palace but not yet applied, so they can be
    /// withdrawn. The same holds for the three lines below.
    /// </summary>
    private int strength, adderStrength, tempAdderStrength = 0;
    private int agility, adderAgility, tempAdderAgility = 0;
    private int intellect, adderIntellect, tempAdderIntellect = 0;
    private int luck, adderLuck, tempAdderLuck = 0;
    /// <summary>
    /// Gathers the items' bounce values. initiateStats adds it to intellect to form magicArmor, so
    /// chanceToBounce gets no item bonus.
    /// </summary>
    private int magicArmorAdder = 0;
    /// <summary>
    /// resetItemStats seeds stun, evade, crit, bounce and bleed with the base luck value and sets
    /// miss and lifesteal to zero. updateItemStats then adds item bonuses on top.
    /// </summary>
    public int chanceToStun;
    public int chanceToEvade;
    public int chanceToMiss;
    public int chanceToCrit;
    public int chanceToBounce;
    public int chanceToBleed;
    public int chanceToLifeSteal;
    private OpponentController opponentController;

    public Image opponentBarHP, opponentBarMP, opponentBarSP;
    public Image barHP, barMP, barSP;
    public Text txtLevel, txtHP, opponentTxtHP, txtMana, opponentTxtMana, txtStamina, opponentTxtStamina;
    public Text txtAttack, txtArmor, txtAbility, txtClassName;
    public Text txtStr, txtAgi, txtInt, txtLuck, txtPointsToAllocate;
    public Text enemyName;
    public GameObject startButton, resetButton, applyButton;
    public GameObject strButton, agiButton, intButton, luckButton;
    public GameObject strImg, agiImg, intImg, luckImg;
    public GameObject ScenePrefab1;
    public GameObject ScenePrefab2;
    public GameObject ScenePrefab3;
    public GameObject bossPrefab1, bossPrefab2, bossPrefab3, bossPrefab3A;
    public GameObject[] critterPrefab;
    public GameObject inventory;
    public GameObject Player, Opponent;

    public Shop lootShop;
    public BossScreen bossScreen;
    private Boss boss;
    public CameraController cameraController;
    public GameObject arrowStats;
    public GameObject abilityPanelObj;
    private bool gameWon = false;
    public AudioSource crowdAudioSource, gladiatorMusicAudioSource, bossMusicAudioSource;
    public AudioSource currentMusicSource;
    public static bool musicOn;
    public static bool soundOn;
    public static bool adsOn;
    Player player, opponent;

    public HistoryText historyText;
    public scroll backgroundScroller;

    private string currentWeapon;
    private string currentEnemyWeapon;

    private bool restartGame = false;

    Inventory inv;
    /// <summary>
    /// Position in this list is the action id used by buttons, saved slots and the actionSpriteList
    /// icons. It follows the entry order in Actions.json.
    /// </summary>
    private List<Action> actionList = new List<Action>();
    private AbilityPanel abilityPanel;

    /// <summary>
    /// Holds only the last weapon or armor enchantment passed to updateItemStats. refreshItemStats
    /// forwards both arrays to the player.
    /// </summary>
    private int[] enchantmentWeapon;
    private int[] enchantmentArmor;
    /// <summary>
    /// Raised by mana and stamina changes and by generateActionButtons. Update passes it to every
    /// action button and then clears it at the end of the frame, so each button sees a change
    /// exactly once.
    /// </summary>
    private bool changeOccured = false;
    private int hunger = 0;

    /// <summary>
    /// Index 0 is the player's look. Index i + 1 is the look of enemy i, which is why enemy-related
    /// lookups add one.
    /// </summary>
    private SavedCharacterDisplay[] savedCharacterList = new SavedCharacterDisplay[35];
    /// <summary>
    /// One enemy per non-player display (34). Indices 0–26 are regular opponents, 27–29 bosses and
    /// 30–33 critters, following the switches in unlockNextOpponent and createBoss.
    /// </summary>
    private Enemy[] enemyList = new Enemy[35 - 1];
    private AudioClip clickSound;

    Sprite[] beardSprite;
    Sprite[] hairSprite;
    Sprite[] bodySprite;
    Sprite eyeSprite;
    Sprite eyeBrowSprite;
    private Color[] hairColors;
    private Color[] eyeColors;
    private Sprite[] actionSpriteList;
    private Sprite[] equipmentHelmetSprite;
    private Sprite[] equipmentWeaponSprite;
    private Sprite[] equipmentArmorSprite;
    private Sprite[] equipmentShieldSprite;
    /// <summary>
    /// Shared by all scenes. Update drops an entry once its update returns false, and OnDestroy
    /// clears the list.
    /// </summary>
    public static List<QueueObject> objectsInQueueList = new List<QueueObject>();
    /// <summary>
    /// Filled by every Awake from Trophies.json and cleared in OnDestroy after saving, so entries
    /// are not appended twice when the next scene loads.
    /// </summary>
    public static List<Trophy> trophyList = new List<Trophy>();
    /// <summary>
    /// Bars still animating. Update removes each one once its update reports it is done.
    /// </summary>
    private List<TrailingBar> trailingBar = new List<TrailingBar>();


    /// <summary>
    /// Index of the enemy being fought. It is saved as "opId" and chooses between a regular
    /// opponent (below 27) and the boss or critter path in Start.
    /// </summary>
    private int currentOpponentIndex = 0;
    /// <summary>
    /// One-based chapter number (1–3). It picks the background in loadBackground and indexes
    /// unlockedChapters with an offset of one.
    /// </summary>
    private int currentChapterId = 1;
    private string[] namesList = new string[34];
    private string text;

    public string scene;

    public Transform actionButtonPanel;
    public GameObject actionButtonPrefab;

    public Transform Canvas;
    public Menu LoadScreen;

    public Enemy currentEnemy;
    public EnemySlotPanel enemySlotPanel;
    private bool newGame = false;
    private bool characterDisplayCreated = false;
    private bool isAlive = true;

    /// <summary>
    /// 21 action slots. Slots 0–3 always hold base actions 0–3, and other slots hold -1 when empty.
    /// </summary>
    private SavedAction[] savedActionList = new SavedAction[21];

    /// <summary>
    /// Per-chapter state as used by load(): 0 locked, 1 playable, 2 finished.
    /// </summary>
    private int[] unlockedChapters = new int[] { 1, 0, 0 };
     
    /// <summary>
    /// Colour strings in RRGGBBAA hex form, parsed by getColor into the hair and eye palettes.
    /// </summary>
    string black = "3A3A3AFF";
    string red = "FF0000FF";
    string blue = "008FFFFF";
    string green = "00FF00FF";
    string brown = "BA5200FF";
    string blonde = "FFE100FF";
    string white = "FFFFFFFF";
    string pink = "F660ABFF";

    string eyesBlue = "3984FFFF";
    string eyesGreen = "23B600FF";
    string eyesBrown = "583D07FF";
    int dayCount = 1;
   
    /// <summary>
    /// When set, Start unlocks every chapter button regardless of saved progress.
    /// </summary>
    public static bool testMode = false;

    /// <summary>
    /// The battle action buttons in learned-slot order. The usable-slot rules in
    /// refreshActionButtons depend on this order.
    /// </summary>
    private List<PointerListener> pointerListenerList = new List<PointerListener>();

    public void updateHistoryText(string str, string color)
    {
        historyText.update(str, color);
    }

    /// <summary>
    /// Does nothing while music is off. Otherwise it switches currentMusicSource to the boss or
    /// arena track and starts it.
    /// </summary>
    public void setBossMusic(bool value)
    {
        if (!musicOn)
            return;

        if (!value)
        {
            currentMusicSource = gladiatorMusicAudioSource;
        }
        else
        {
            currentMusicSource = bossMusicAudioSource;
        }
        currentMusicSource.enabled = true;
        currentMusicSource.Play();
    }

    /// <summary>
    /// Skipped when ads are turned off or fewer than three games have been counted by Trophy.
    /// Readiness is only logged, and Show is called in both cases.
    /// </summary>
    public void showAd()
    {
        if (!adsOn)
            return;

        Debug.Log("ShowAds: " + Trophy.getGameCount());
        if (Trophy.getGameCount() < 3)
            return;

        if (Advertisement.IsReady())
        {
            Debug.Log("Ad is ready");
        }
        else
        {
            Debug.Log("Ad is NOT ready");
        }
        Advertisement.Show();

    }


    /// <summary>
    /// Gives the fight rewards and builds the victory text. Gold is 20 + 2 × luck; experience is
    /// the enemy's value plus a random bonus from 0 to 2 × luck − 1, because integer Random.Range
    /// excludes its maximum. With luck 3 that is 26 gold and 0–5 bonus experience. Both use base
    /// luck, not getLuck.
    /// </summary>
    public void showEndGameText()
    {
        int goldWin = 20 + luck * 2;
        int expWin = currentEnemy.getExperience() + UnityEngine.Random.Range(0, luck * 2);

        addExperience(expWin);
        AddGold(goldWin);

        // Enemy i's display sits at i + 1 because slot 0 is the player.
        string enemyName = savedCharacterList[currentOpponentIndex + 1].characterName;

        string str = string.Format("Defeated {0}\n<color=#FFD700>Gold: +{1}</color>\n<color=#8922BC>Experience: +{2}</color>",enemyName, goldWin, expWin);
         
        endGameText.text = str;
    }


    /// <summary>
    /// Sets level-1 baselines and per-point factors. The attributes themselves come from
    /// initiateAttributes, and the maxima are only recomputed when initiateStats runs.
    /// </summary>
    public void setInitialValues()
    {
        pointsToAllocate = 3;
        level = 1;
        health = currentHealth = baseHealth = 50;
        mana = currentMana = baseMana = 20;
        stamina = currentStamina = baseStamina = 20;
        baseAttack = 10;
        baseArmor = 0;
        baseAbility = 1;

        perLevelHealth = 6;
        perLevelMana = 3;
        perLevelStamina = 3;
        perLevelAttack = 1.0f;
        perLevelArmor = 0.2f;
        perLevelAbility = 0.34f;
    }



    public Player getPlayer()
    {
        return player;
    }

    public Player getOpp()
    {
        return opponent;
    }

    public int[] getChapters()
    {
        return unlockedChapters;
    }

    /// <summary>
    /// Child 0 of a chapter entry is its button, made clickable and drawn at full colour. Child 1
    /// is hidden.
    /// </summary>
    private void unlockChapter(int i)
    {
        chapter[i].GetChild(0).GetComponent<Button>().interactable = true;
        chapter[i].GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f);
        chapter[i].GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// Greys the button to 10% brightness, disables it, hides child 1 and shows child 2.
    /// </summary>
    private void finishChapter(int i)
    {
        chapter[i].GetChild(0).GetComponent<Button>().interactable = false;
        chapter[i].GetChild(0).GetComponent<Image>().color = new Color(.1f, .1f, .1f);
        chapter[i].GetChild(1).gameObject.SetActive(false);
        chapter[i].GetChild(2).gameObject.SetActive(true);
    }

    /// <summary>
    /// Marks the current chapter finished and the next one playable; finishing chapter 1 turns
    /// {1,0,0} into {2,1,0}. The early return on the last chapter keeps currentChapterId from
    /// indexing past the array.
    /// </summary>
    private void unlockNextChapter()
    {
        if (currentChapterId == unlockedChapters.Length)
        {
            Debug.Log("!&^$@*(!$(@&*%^&(@*#!    GAME WON    !&^$@*(!$(@&*%^&(@*#!!!!");
            return;
        }

        unlockedChapters[currentChapterId - 1] = 2;
        unlockedChapters[currentChapterId] = 1;
    }

    private void unlockAllChapters()
    {
        for (int i = 0; i < chapter.Length; i++)
        {
            unlockChapter(i);
        }
    }

    /// <summary>
    /// Receives a zero-based index and stores it one-based.
    /// </summary>
    public void setChapter(int i)
    {
        enemySlotPanel.generateEnemyList(i);
        currentChapterId = i + 1;
    }

    /// <summary>
    /// Starting attributes by class. Mage and any unknown or empty class share the default branch.
    /// </summary>
    private void initiateAttributes()
    {
        switch (playerClass)
        {
            case "Warrior": strength = 5; agility = 3; intellect = 1; luck = 1; break;
            case "Rogue": strength = 2; agility = 5; intellect = 2; luck = 1; break;
            default: strength = 1; agility = 2; intellect = 5; luck = 2; break;
        }
    }

    /// <summary>
    /// Rebuilds item bonuses from nothing: clears enchantments and every adder, reseeds the chance
    /// values from base luck, then adds back the stats of enabled action buttons.
    /// </summary>
    public void resetItemStats()
    {
        resetEnchantments();
        adderHealth = adderMana = adderStamina = adderArmor = adderAttack = adderAbility = 0;
        magicArmorAdder = adderStrength = adderAgility = adderIntellect = adderLuck = 0;
        chanceToLifeSteal = chanceToMiss = 0;
        chanceToBounce = chanceToEvade = chanceToStun = chanceToCrit = chanceToBleed = luck;
        getActionStats();
    }


    /// <summary>
    /// A null item adds nothing. Every other field is accumulated, so callers must reset first to
    /// avoid counting the same item twice. Enchantments are replaced rather than merged, so the
    /// last weapon or armor passed in wins.
    /// </summary>
    public void updateItemStats(ItemStats itemStats)
    {
        if (itemStats == null) { return; }
        adderHealth += itemStats.hp;
        adderMana += itemStats.mp;
        adderStamina += itemStats.sp;
        adderArmor += itemStats.def;
        adderAttack += itemStats.dmg;
        adderAbility += itemStats.ability;
        adderStrength += itemStats.strength;
        adderAgility += itemStats.agility;
        adderIntellect += itemStats.intellect;
        adderLuck += itemStats.luck;

        chanceToMiss += itemStats.miss;
        chanceToCrit += itemStats.crit;
        chanceToBleed += itemStats.bleed;
        chanceToStun += itemStats.stun;
        magicArmorAdder += itemStats.bounce; //converted to magicArmor
        chanceToEvade += itemStats.evade;
        chanceToLifeSteal += itemStats.lifesteal;

        if (itemStats.isWeapon)
        {
            enchantmentWeapon = itemStats.enchantment;
        }
        else if (itemStats.isArmor)
        {
            enchantmentArmor = itemStats.enchantment;
        }
    }

    public void resetEnchantments()
    {
        enchantmentWeapon = null;
        enchantmentArmor = null;
    }

    /// <summary>
    /// Order matters: enchantments go to the player first, then maxima are recomputed, then the
    /// labels are refreshed.
    /// </summary>
    public void refreshItemStats()
    {

        player.setEnchantments(enchantmentWeapon, enchantmentArmor);
        updateStats();
        updateTextStats();
    }



    /// <summary>
    /// All three classes take the same per-point factors, and an unknown class leaves them at 0.
    /// For a level-1 Warrior with strength 5, agility 3, intellect 1 and no items: health 50 + 5·6
    /// + 6·1 = 86, mana 20 + 1·3 = 23, stamina 20 + 3·3 = 29, attack 10 + 5·1 = 15, armor 0.6,
    /// magicArmor 1.
    /// </summary>
    private void initiateStats()
    {
        int healthModifier = 0, manaModifier = 0, staminaModifier = 0;
        switch (playerClass)
        {
            case "Warrior":
                healthModifier = (int)perLevelHealth;
                manaModifier = (int)perLevelMana;
                staminaModifier = (int)perLevelStamina;
                break;
            case "Rogue":
                healthModifier = (int)perLevelHealth;
                manaModifier = (int)perLevelMana;
                staminaModifier = (int)perLevelStamina;
                break;
            case "Mage":
                healthModifier = (int)perLevelHealth;
                manaModifier = (int)perLevelMana;
                staminaModifier = (int)perLevelStamina;
                break;
        }

        health = baseHealth + getStrength() * healthModifier + healthModifier * level + adderHealth;
        mana = baseMana + getIntellect() * manaModifier + adderMana;
        stamina = baseStamina + getAgility() * staminaModifier + adderStamina;
        attack = baseAttack + getMainAttribute() * perLevelAttack + adderAttack;
        armor = baseArmor + getAgility() * perLevelArmor + adderArmor;

        magicArmor = getIntellect() + magicArmorAdder;



        // Intellect plus item ability is bucketed into tiers: up to 3 gives 1, 4–9 gives 2, 10–18
        // gives 3, 19–24 gives 4, 25 or more gives 5. A starting Mage with intellect 5 gets 2.
        // refreshActionButtons uses this to decide how many buttons are usable.
        int inta = (int)(getIntellect() + adderAbility);

        if (inta > 24) { ability = 5; } else if (inta > 18)
        { ability = 4; }
        else if (inta > 9) { ability = 3; }
        else if (inta > 3) { ability = 2; }
        else { ability = 1; }
    }

    /// <summary>
    /// The upper bound attack + 1 makes attack itself reachable under the exclusive integer
    /// maximum. With attack 15 the roll lies in 10–15, matching the range shown by updateTextStats.
    /// </summary>
    public int getDamage()
    {
        return UnityEngine.Random.Range((int)(attack * 2 / 3f), (int)(attack + 1f));
    }

    public int getArmor()
    {
        return (int)armor;
    }

    public int getStrength()
    {
        return strength + adderStrength;
    }
    public int getAgility()
    {
        return agility + adderAgility;
    }
    public int getIntellect()
    {
        return intellect + adderIntellect;
    }
    public int getLuck()
    {
        return luck + adderLuck;
    }

    /// <summary>
    /// Same two-thirds-to-full roll, using the current enemy's stored attack.
    /// </summary>
    public int getOpponentDamage()
    {
        int attack = (int)enemyList[currentOpponentIndex].attack;
        return UnityEngine.Random.Range((int)(attack * 2 / 3f), attack + 1);
    }
    public int getOpponentArmor()
    {
        return (int)enemyList[currentOpponentIndex].armor;
    }


    public bool getIsFrozen()
    {
        return player.getIsFrozen();
    }



    /// <summary>
    /// Kills the current enemy, then opens what comes next. Normally that is enemy index + 1. The
    /// last regular fight of each chapter (8, 17, 26) opens that chapter's boss (27, 28, 29).
    /// Bosses 27 and 28 open the first fight of the next chapter (9, 18) and advance the chapter
    /// record. Boss 29 ends the game, and critters 30–33 open nothing.
    /// </summary>
    public void unlockNextOpponent()
    {
        currentEnemy.kill();
        switch (currentOpponentIndex)
        {
            case 8:
                enemyList[27].unlock();
                Debug.Log("UNLOCKIN ENEMY NUMBER :::::::::::::::::::::::::::  " + (26));
                break;
            case 17:
                enemyList[28].unlock();
                Debug.Log("UNLOCKIN ENEMY NUMBER :::::::::::::::::::::::::::  " + (27));
                break;
            case 26:
                enemyList[29].unlock();
                Debug.Log("UNLOCKIN ENEMY NUMBER :::::::::::::::::::::::::::  " + (28));
                break;
            case 27:
                enemyList[9].unlock();
                unlockNextChapter();
                break;
            case 28:
                enemyList[18].unlock();
                unlockNextChapter();
                break;
            case 29:
                Debug.Log("-----------------------------------------GAME WON!!!-----------------------------------------");

                gameIsFinished = true;
                break;
            //------- On death of a critter---------

            case 30:
                Debug.Log("-------Critter killed------");
                break;
            case 31:
                Debug.Log("-------Critter killed------");
                break;
            case 32:
                Debug.Log("-------Critter killed------");
                break;
            case 33:
                Debug.Log("-------Critter killed------");
                break;
            default:
                enemyList[currentOpponentIndex + 1].unlock();
                break;
        }
    }

    /// <summary>
    /// Class main attribute with item bonuses, scaled 1.0 for Warrior, 0.9 for Rogue and 0.8 for
    /// Mage. An unknown class gets 0 attack bonus.
    /// </summary>
    private float getMainAttribute()
    {
        switch (playerClass)
        {
            case "Warrior":
                return getStrength();
            case "Rogue":
                return getAgility() * 0.9f;
            case "Mage":
                return getIntellect() * 0.8f;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Recomputes the maxima and scales each current value by the same ratio, so the fill fraction
    /// is kept. At 43 of 86 health, a new maximum of 92 gives 46. In the Palace it also calls
    /// unlearnLast on the ability panel on every recompute.
    /// </summary>
    private void updateStats()
    {
        float tempHP = health;
        float tempMP = mana;
        float tempSP = stamina;
        initiateStats();
        if (scene == "Palace")
        {
            abilityPanel.unlearnLast();
        }
        currentHealth *= (health / tempHP);
        currentMana *= (mana / tempMP);
        currentStamina *= (stamina / tempSP);
    }

    /// <summary>
    /// Uses each enabled button's id as an index into actionList and adds that action's stats
    /// through updateItemStats.
    /// </summary>
    private void getActionStats()
    {
        for (int i = 0; i < pointerListenerList.Count; i++)
        {
            if (pointerListenerList[i].enabled)
            {
                updateItemStats(actionList[pointerListenerList[i].id].getActionStats());
            }
        }
    }

    /// <summary>
    /// Stores the stored maxima and current values as well as the attributes, so a loaded game
    /// restores them without recomputing.
    /// </summary>
    private void saveStats()
    {
        PlayerPrefs.SetString("strClass", playerClass);
        PlayerPrefs.SetInt("level", level);
        PlayerPrefs.SetInt("exp", experience);
        PlayerPrefs.SetInt("pts", pointsToAllocate);
        PlayerPrefs.SetInt("str", strength);
        PlayerPrefs.SetInt("agi", agility);
        PlayerPrefs.SetInt("int", intellect);
        PlayerPrefs.SetInt("luck", luck);
        PlayerPrefs.SetFloat("tHP", health);
        PlayerPrefs.SetFloat("tMP", mana);
        PlayerPrefs.SetFloat("tSP", stamina);
        PlayerPrefs.SetFloat("cHP", currentHealth);
        PlayerPrefs.SetFloat("cMP", currentMana);
        PlayerPrefs.SetFloat("cSP", currentStamina);
    }

    /// <summary>
    /// load() calls this after loadActions, so a Mage or Rogue overrides slot 2 with action 30 or
    /// 29 after loadActions has forced it to action 2. A Warrior keeps action 2. Missing keys give
    /// level 1, 3 points, and 0 for everything else.
    /// </summary>
    private void loadStats()
    {
        playerClass = PlayerPrefs.GetString("strClass");
        switch (playerClass)
        {
            case "Mage":
                savedActionList[2].initiate(2, 0, 30);
                break;
            case "Rogue":
                savedActionList[2].initiate(2, 0, 29);
                break;
        }

        level = PlayerPrefs.GetInt("level", 1);
        experience = PlayerPrefs.GetInt("exp");
        pointsToAllocate = PlayerPrefs.GetInt("pts", 3);
        strength = PlayerPrefs.GetInt("str");
        agility = PlayerPrefs.GetInt("agi");
        intellect = PlayerPrefs.GetInt("int");
        luck = PlayerPrefs.GetInt("luck");
        health = PlayerPrefs.GetFloat("tHP");
        mana = PlayerPrefs.GetFloat("tMP");
        stamina = PlayerPrefs.GetFloat("tSP");
        currentHealth = PlayerPrefs.GetFloat("cHP");
        currentMana = PlayerPrefs.GetFloat("cMP");
        currentStamina = PlayerPrefs.GetFloat("cSP");
    }


    /// <summary>
    /// Clears the static effect lists so the next scene starts empty. Unapplied points are rolled
    /// back before saving, so they are never stored as permanent. trophyList is cleared only after
    /// save() has written each trophy.
    /// </summary>
    void OnDestroy()
    {
        SplashEffect.splashEffectList.Clear();
        Missile.missileList.Clear();
        objectsInQueueList.Clear();
        resetAttributesOnDestroy();
        save();
        trophyList.Clear();

    }

    /// <summary>
    /// Runs before Start. The action and trophy lists must exist before Start builds saved action
    /// slots and loads trophies. Missing sound, music and ads settings default to on.
    /// </summary>
    void Awake()
    {
        actionSpriteList = Resources.LoadAll<Sprite>("Sprites/action_icons");
        trophySprites = Resources.LoadAll<Sprite>("Sprites/trophies");
        if (inventory != null)
        {
            inv = inventory.GetComponent<Transform>().GetComponent<Inventory>();
        }

        clickSound = (AudioClip)Resources.Load("Audio/click");

        soundOn = (PlayerPrefs.GetInt("isSound", 1) == 1) ? true : false;
        musicOn = (PlayerPrefs.GetInt("isMusic", 1) == 1) ? true : false;
        adsOn = (PlayerPrefs.GetInt("isAds", 1) == 1) ? true : false;

        // Outside the arena the scene music plays; in the arena only the crowd loop starts here,
        // and the music is picked later by setBossMusic.
        if (scene != "BattleScene")
        {
            if (musicOn)
            {
                currentMusicSource.enabled = true;
                currentMusicSource.Play();
            }
        }
        else
        {
            if (soundOn)
            {
                crowdAudioSource.enabled = true;
                crowdAudioSource.Play();
            }
        }

        generateActionsAndTrophies();


    }

    /// <summary>
    /// The order is required: palettes and sprites must exist before generateCharacterDisplays, and
    /// action sprites before initiateSavedActionList. The defaults computed here are then
    /// overwritten by load() from saved values.
    /// </summary>
    void Start()
    {
        Input.multiTouchEnabled = false;
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

        if (testMode)
        {
            unlockAllChapters();
        }

        hairColors = new Color[] {
          getColor(black),
          getColor(red),
          getColor(blue),
          getColor(green),
          getColor(brown),
          getColor(blonde),
          getColor(white),
          getColor(pink)
        };
        eyeColors = new Color[] {
          getColor(black),
          getColor(eyesBlue),
          getColor(eyesGreen),
          getColor(eyesBrown),
          getColor(red),
          getColor(white)
        };
        loadEquipmentSprites();
        initiateSavedActionList();

        setInitialValues();
        initiateAttributes();
        initiateStats();
        updateTextStats();
        loadSprites();
        generateCharacterDisplays();
        loadCharacterDisplay();

        load();

        // Arena setup: background and camera, both fighters, the opponent's look or a boss prefab,
        // action buttons, then both sides' bars.
        if (scene == "BattleScene")
        {
            loadBackground();
            if (Player != null)
            {
                player = Player.GetComponent<Transform>().GetComponent<Player>();
            }
            if (Opponent != null)
            {
                opponent = Opponent.GetComponent<Transform>().GetComponent<Player>();
            }
            characterBuilderPlayer.setUpReference(savedCharacterList[0]);
            // Regular opponents are drawn from their saved character display. Bosses and critters
            // (index 27 and above) replace the opponent sprite through createBoss.
            if (currentOpponentIndex < 27)
            {
                characterBuilderOpponent.setUpReference(savedCharacterList[currentOpponentIndex + 1]);
                setEnemy(currentOpponentIndex);
                player.setEnemy();
                characterBuilderOpponent.updateSize();
                setBossMusic(false);
            }
            else
            {
                Debug.Log("OP is: " + currentOpponentIndex);
                setEnemy(currentOpponentIndex);
                createBoss(currentOpponentIndex);
            }

            generateActionButtons();

            // Argument 0 refreshes the player's bar and 1 the opponent's.
            updateBarHP(0);
            updateBarMP(0);
            updateBarSP(0);
            updateBarHP(1);
            updateBarMP(1);
            updateBarSP(1);
            characterBuilderPlayer.updateSize();
            if (player != null)
            {
                player.checkForHunger(true);
            }
        }
        else if (scene == "Palace")
        {
            player = Player.GetComponent<Transform>().GetComponent<Player>();
            characterBuilderPlayer.setUpReference(savedCharacterList[0]);
            // With no points left, the allocation buttons are hidden from the start.
            if (pointsToAllocate == 0)
            {
                setAttributesActive(false);
            }
            checkArrow();
            updateBarHP(0);
            updateBarMP(0);
            updateBarSP(0);
            // Activating and then deactivating the panel makes Unity run its activation callbacks
            // once while leaving it hidden.
            abilityPanelObj.SetActive(true);
            abilityPanelObj.SetActive(false);
            characterBuilderPlayer.updateSize();
            // A large gain fills stamina, since updateStamina clamps to the maximum.
            updateStamina(1000);
        }
        else
        {
            // Menu scene: the first run, with no saved displays, builds enemies and draws random
            // names. A pending restart wipes the save and redraws names as well.
            if (!characterDisplayCreated)
            {
                Debug.Log("---------------------------- GENERATE OPPONENTS ----------------------------");
                generateEnemies();
                readFile();
            }

            bool isRestarted = checkGameRestart();
            if (isRestarted)
            {
                if (characterBuilderPlayer != null)
                {
                    characterBuilderPlayer.isInitiated = false;
                }
                if (characterBuilderPlayerImage != null)
                {
                    characterBuilderPlayerImage.isInitiated = false;
                }

                readFile();
            }
            if (characterBuilderPlayer != null)
            {
                characterBuilderPlayer.updateSprites();
            }

            if (characterBuilderPlayerImage != null)
            {
                characterBuilderPlayerImage.updateSprites();
            }
        }
        animateTrophies();

    }

    /// <summary>
    /// Lowers hunger, never below 0, then has the player re-check hunger.
    /// </summary>
    public void eat(int val)
    {
        hunger -= val;
        if (hunger < 0) hunger = 0;

        player.checkForHunger(true);
    }
   

    public int getHunger()
    {
        return hunger;
    }

    public void setHunger(int val)
    {
        hunger = val;
    }

    public void updateHunger(int val)
    {
        hunger += val;
    }

    /// <summary>
    /// Palace entry. getRecovering consumes its flag, so the full health and mana refill happens
    /// once each time the flag is set. The camera shake and level-up effect play while newLevel is
    /// set.
    /// </summary>
    public void startPalaceScene()
    {
        if (player != null)
        {
            player.checkForHunger(true);
        }
        if (getRecovering())
        {
            updateHealth(1000);
            updateMana(1000);
        }

        if (newLevel)
        {
            shakeCameraVertical();
            player.createLevelUpEffect();
        }
    }

    public void updateWeapon()
    {
        inv.updateWeapon();
    }

    public void updateArmor()
    {
        inv.updateArmor();
    }

    public SavedAction[] getSavedActionList()
    {
        return savedActionList;
    }
    public void setAbilityPanel(AbilityPanel ab)
    {
        abilityPanel = ab;
    }

    public int getCritterId()
    {
        return critterArrayIndex;
    }
    public void setCritterIndex(int critterArrayIndex)
    {
        this.critterArrayIndex = critterArrayIndex;
    }


    /// <summary>
    /// Escape chance is 70 + luck + agility percent, item bonuses included, against a roll of 0–99,
    /// so a total of 100 or more always succeeds. A Rogue with luck 1 and agility 5 escapes 76% of
    /// the time. A failure costs the player's turn.
    /// </summary>
    public bool tryToEscape()
    {
        int dodge = 70 + getLuck() + getAgility(); // (player luck) + (player agility)
        bool success = UnityEngine.Random.Range(0, 100) < dodge;


        if (success)
        {
            updateHistoryText("You run away.", "yellow");
        }
        else
        {
            updateHistoryText("You fail to run away from battle.", "red");
            player.finishTurn();
        }

        return success;
    }
    public void runAway() //the arena's RunAway button: a success leaves the fight for the Palace through the load screen
    {
        if (tryToEscape())
        {
            Canvas.GetComponent<MenuManager>().ShowMenu(LoadScreen);
        }
    }
    /// <summary>
    /// Replaces the opponent's placeholder child with a boss or critter prefab chosen by enemy
    /// index, together with the picture id used by updatePicture. Critters switch the camera to
    /// night and refresh their enemy; all but 33 also silence the crowd. The new object is then
    /// parented, scaled and positioned to match the Opponent and becomes its sprite transform.
    /// </summary>
    public void createBoss(int currentOpponentIndex)
    {
        GameObject bossObject = null;
        //Destroy boss placeholder and create boss object
        Destroy(this.Opponent.GetComponent<Transform>().GetChild(0).gameObject);
        int bossID = 0;

        switch (currentOpponentIndex)
        {
            //BOSSES ---------
            case 27:
                bossObject = Instantiate(bossPrefab1);
                bossID = 0;
                setBossMusic(true);
                break;
            case 28:
                bossObject = Instantiate(bossPrefab2);
                bossID = 1;
                setBossMusic(true);
                break;
            case 29:
                bossObject = Instantiate(bossPrefab3A);
                bossID = 2;
                setBossMusic(true);
                break;
            case 291:
                bossObject = Instantiate(bossPrefab3);
                bossID = 3;
                break;
            //------- CRITTERS -------
            case 30:
                bossObject = Instantiate(critterPrefab[0]);
                bossID = 7;
                cameraController.makeNight();
                crowdAudioSource.enabled = false;
                currentEnemy.refresh();
                setBossMusic(false);
                break;
            case 31:
                bossObject = Instantiate(critterPrefab[2]);
                bossID = 6;
                cameraController.makeNight();
                crowdAudioSource.enabled = false;
                currentEnemy.refresh();
                setBossMusic(false);
                break;
            case 32:
                bossObject = Instantiate(critterPrefab[1]);
                bossID = 5;
                cameraController.makeNight();
                crowdAudioSource.enabled = false;
                currentEnemy.refresh();
                setBossMusic(false);
                break;
            case 33:
                bossObject = Instantiate(critterPrefab[3]);
                bossID = 8;
                cameraController.makeNight();
                currentEnemy.refresh();
                setBossMusic(false);
                break;
        }

        // Runs for every index: parent to Opponent, copy its scale and position, and move to first
        // sibling so the ordering under the Opponent matches the placeholder it replaced.
        Transform bossTransform = bossObject.GetComponent<Transform>();
        boss = bossTransform.GetComponent<Boss>();
        boss.initiate();
        boss.player = opponent;
        opponent.setBoss(currentOpponentIndex);
        opponent.updatePicture(bossID);

        Transform opponentTransform = this.Opponent.GetComponent<Transform>();
        bossTransform.SetParent(opponentTransform);
        bossTransform.localScale = opponentTransform.localScale;

        bossTransform.position = opponentTransform.position;
        bossTransform.SetAsFirstSibling();

        bossTransform.parent.GetComponent<Player>().spriteTransform = bossTransform;
    }


    private void loadSprites()
    {
        beardSprite = Resources.LoadAll<Sprite>("Sprites/Unit/beard");
        hairSprite = Resources.LoadAll<Sprite>("Sprites/Unit/hair");
        bodySprite = Resources.LoadAll<Sprite>("Sprites/Unit/character");
        eyeSprite = Resources.Load("Sprites/Unit/eye_color", typeof(Sprite)) as Sprite;
        eyeBrowSprite = Resources.Load("Sprites/Unit/eye_brow", typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// Instantiates the background for chapters 1–3. Child 0 of the background must carry the
    /// CameraController, and its child 0 the scroller used when none is assigned in the inspector.
    /// </summary>
    private void loadBackground()
    {
        GameObject sceneBackground = null;
        switch (currentChapterId)
        {
            case 1:
                sceneBackground = Instantiate(ScenePrefab1);
                break;
            case 2:
                sceneBackground = Instantiate(ScenePrefab2);
                break;
            case 3:
                sceneBackground = Instantiate(ScenePrefab3);
                break;
            default:
                Debug.Log("ERROR IN LOADING BACKGROUND");
                break;
        }

        Transform cameraTransform = sceneBackground.GetComponent<Transform>().GetChild(0);
        cameraController = cameraTransform.GetComponent<CameraController>();
        if (backgroundScroller == null)
        {
            backgroundScroller = cameraTransform.GetChild(0).GetComponent<scroll>();
        }
        cameraController.setPlayer(Player);


    }

    /// <summary>
    /// Writes the flag immediately instead of waiting for OnDestroy.
    /// </summary>
    public void exitFromPalace()
    {
        newGame = true;
        PlayerPrefs.SetInt("newGame", newGame ? 1 : 0);
    }

    /// <summary>
    /// Resumes or pauses the current track only; the musicOn flag is left unchanged.
    /// </summary>
    public void setMusic(bool val)
    {
        playSound("click");
        if (val)
        {
            currentMusicSource.Play();
        }
        else
        {
            if (currentMusicSource.isPlaying)
                currentMusicSource.Pause();
        }
    }

    /// <summary>
    /// Writes the whole run to PlayerPrefs. Character displays and enemies are skipped after a lost
    /// arena fight, so a loss keeps the previous state of both.
    /// </summary>
    private void save()
    {
        PlayerPrefs.SetInt("restartGame", restartGame ? 1 : 0);
        for (int i = 0; i < unlockedChapters.Length; i++)
        {
            PlayerPrefs.SetInt("unlockedChap" + i, unlockedChapters[i]);
        }

        PlayerPrefs.SetInt("gold", gold);
        PlayerPrefs.SetInt("newGame", newGame ? 1 : 0);
        PlayerPrefs.SetInt("chapter", currentChapterId);
        PlayerPrefs.SetInt("opId", currentOpponentIndex);
        saveCharacterDisplay();
        saveStats();
        saveActions();
        saveEnemies();

        //This is here just to prevent shilling on exit checkpoint.
        if (scene == "Palace")
        {
            exitFromPalace();
        }

        PlayerPrefs.SetInt("isSound", soundOn ? 1 : 0);
        PlayerPrefs.SetInt("isMusic", musicOn ? 1 : 0);
        PlayerPrefs.SetInt("isAds", adsOn ? 1 : 0);
        PlayerPrefs.SetInt("hunger", hunger);

        saveTrophies();
    }

    public int getChapterId()
    {
        return currentChapterId;
    }

    /// <summary>
    /// Each slot writes five keys with its index as suffix, followed by the static learnedSlot
    /// table.
    /// </summary>
    private void saveActions()
    {
        for (int i = 0; i < savedActionList.Length; i++)
        {
            SavedAction savedAction = savedActionList[i];
            PlayerPrefs.SetInt("savedActionactionId" + i, savedAction.getActionID());
            PlayerPrefs.SetInt("savedActionactionLevel" + i, savedAction.getLevel());
            PlayerPrefs.SetInt("savedActionslotID" + i, savedAction.slotID);
            PlayerPrefs.SetInt("savedActionlearnedSlotId" + i, savedAction.learnedSlotID);
            PlayerPrefs.SetInt("savedActionisLearned" + i, savedAction.isLearned ? 1 : 0);
        }
        for (int i = 0; i < SavedAction.learnedSlot.Length; i++)
        {
            PlayerPrefs.SetInt("savedActionStatic" + i, SavedAction.learnedSlot[i]);
        }
    }

    /// <summary>
    /// Whatever was saved, slots 0–3 are rewritten to hold base actions 0–3, learned into slots
    /// 0–3, so the base actions cannot be lost.
    /// </summary>
    private void loadActions()
    {
        for (int i = 0; i < savedActionList.Length; i++)
        {
            SavedAction savedAction = savedActionList[i];
            savedAction.setActionID(PlayerPrefs.GetInt("savedActionactionId" + i));
            savedAction.setLevel(PlayerPrefs.GetInt("savedActionactionLevel" + i));
            savedAction.slotID = PlayerPrefs.GetInt("savedActionslotID" + i);
            savedAction.learnedSlotID = PlayerPrefs.GetInt("savedActionlearnedSlotId" + i);
            savedAction.isLearned = (PlayerPrefs.GetInt("savedActionisLearned" + i) == 0) ? false : true;

            if (i < 4)
            {
                savedAction.setActionID(i);
                savedAction.learnAction(i);
                savedAction.slotID = i;
            }
        }
        for (int i = 0; i < SavedAction.learnedSlot.Length; i++)
        {
            SavedAction.learnedSlot[i] = PlayerPrefs.GetInt("savedActionStatic" + i);
        }
    }

    /// <summary>
    /// Starting purse of 300 + 50 × luck, for example 350 with luck 1. AddGold also writes it to
    /// PlayerPrefs.
    /// </summary>
    public void instantiateGold()
    {
        gold = 0;
        AddGold(300 + luck * 50);
    }

    /// <summary>
    /// Restores chapter states; in the Palace it also redraws their buttons. Chapter 0 is always at
    /// least playable unless finished. A saved {2,1,0} shows chapter 0 finished, chapter 1 open and
    /// chapter 2 untouched. loadActions must run before loadStats for the class slot override to
    /// apply.
    /// </summary>
    private void load()
    {
        restartGame = (PlayerPrefs.GetInt("restartGame", 0) == 0) ? false : true;
        for (int i = 0; i < unlockedChapters.Length; i++)
        {
            unlockedChapters[i] = PlayerPrefs.GetInt("unlockedChap" + i, 0);
            if (scene == "Palace")
            {
                if (unlockedChapters[i] == 2)
                {
                    finishChapter(i);
                }
                else if (unlockedChapters[i] == 1 || i == 0)
                {
                    if (i == 0)
                    {
                        unlockedChapters[i] = 1;
                    }
                    unlockChapter(i);
                }
            }
        }

        gold = PlayerPrefs.GetInt("gold", 0);
        newGame = (PlayerPrefs.GetInt("newGame", 0) == 0) ? false : true;
        Canvas.GetComponent<MenuManager>().setNewGame(newGame);
        loadActions();
        loadStats();
        currentChapterId = PlayerPrefs.GetInt("chapter", 1);
        currentOpponentIndex = PlayerPrefs.GetInt("opId");
        loadEnemies();
        newLevel = (PlayerPrefs.GetInt("newLevel", 0) == 0) ? false : true;
        dayCount = PlayerPrefs.GetInt("daycount", 1);
        hunger = PlayerPrefs.GetInt("hunger", 0);
        loadTrophies();
    }

    /// <summary>
    /// Expects trophyList to hold at least as many entries as Trophy.trophiesUnlocked, since each
    /// index is loaded. The animation is prepared only when a TrophyAnimation has registered.
    /// </summary>
    private void loadTrophies()
    {
        Trophy.initiateTrophies();
        Trophy.loadStatics();
        for (int i = 0; i < Trophy.trophiesUnlocked.Length; i++)
        {
            trophyList[i].load();
        }
        if (trophyAnimation != null)
        {
            trophyAnimation.prepareTrophiesToAnimate();
        }
    }

    private void saveTrophies()
    {
        Trophy.saveStatics();
        for (int i = 0; i < Trophy.trophiesUnlocked.Length; i++)
        {
            trophyList[i].save();
        }
    }

    public void setTrophyAnimation(TrophyAnimation trophyAnimation)
    {
        this.trophyAnimation = trophyAnimation;
    }

    private void animateTrophies()
    {
        if (trophyAnimation != null)
            trophyAnimation.animateTrophies();
    }

    public int getLevel()
    {
        return level;
    }

    public void setRestartGame()
    {
        restartGame = true;
    }

    /// <summary>
    /// A pending restart wipes the save through resetAllAttributes. Returns whether that happened.
    /// </summary>
    private bool checkGameRestart()
    {
        if (restartGame)
        {
            resetAllAttributes();
            return true;
        }
        return false;
    }

   

    // Update is called once per frame
    void Update()
    {
        float deltaTime = Time.deltaTime;

        if (historyText != null)
        {
            historyText.update(deltaTime);
        }

        if (Player != null)
        {
            player.update(deltaTime);
        }
        if (Opponent != null)
        {
            opponent.update(deltaTime);
        }

        if (opponentController != null)
        {
            opponentController.update(deltaTime);
        }

        backgroundScroller.update(deltaTime);

        for (int i = Missile.missileList.Count - 1; i >= 0; i--)
        {
            Missile.missileList[i].update(deltaTime);
        }
        for (int i = objectsInQueueList.Count - 1; i >= 0; i--)
        {
            bool isActive = objectsInQueueList[i].update(deltaTime);
            if (!isActive)
            {
                objectsInQueueList.RemoveAt(i);
            }
        }

        for (int i = 0; i < pointerListenerList.Count; i++)
        {
            pointerListenerList[i].update(deltaTime, changeOccured);
        }


        for (int i = trailingBar.Count - 1; i >= 0; i--)
        {
            bool isActive = trailingBar[i].update(deltaTime);
            if (!isActive)
            {
                trailingBar.RemoveAt(i);
            }
        }

        changeOccured = false;

        if (trophyAnimation != null)
        {
            trophyAnimation.update();
        }

        // Adds frame time to the running play-time total.
        Trophy.addTimePlayed(deltaTime);
    }

    /// <summary>
    /// The camera moves first, then splash effects (walked backwards), then both fighters' late
    /// updates.
    /// </summary>
    private void LateUpdate()
    {
        float deltaTime = Time.deltaTime;

        if (cameraController != null)
        {
            cameraController.update(deltaTime);
        }

        for (int i = SplashEffect.splashEffectList.Count - 1; i >= 0; i--)
        {
            SplashEffect.splashEffectList[i].update(deltaTime);
        }
        if (Player != null)
        {
            player.lateUpdate(deltaTime);
        }
        if (Opponent != null)
        {
            opponent.lateUpdate(deltaTime);
        }

    }

    /// <summary>
    /// Adds a pending point and flashes the labels that stat feeds, following initiateStats.
    /// Strength feeds health, agility feeds stamina and armor, intellect feeds mana and ability.
    /// The class's main attribute also feeds attack, and luck flashes nothing.
    /// </summary>
    private void updateAttribute(string attribute, int value)
    {
        switch (attribute)
        {
            case "strength":
                tempAdderStrength += value;
                strength += value;
                createPointAnimation(txtHP.GetComponent<Transform>());
                if (playerClass == "Warrior")
                {
                    createPointAnimation(txtAttack.GetComponent<Transform>());
                }
                break;
            case "agility":
                tempAdderAgility += value;
                agility += value;
                createPointAnimation(txtStamina.GetComponent<Transform>());
                createPointAnimation(txtArmor.GetComponent<Transform>());
                if (playerClass == "Rogue")
                {
                    createPointAnimation(txtAttack.GetComponent<Transform>());
                }
                break;
            case "intellect":
                tempAdderIntellect += value;
                intellect += value;
                createPointAnimation(txtMana.GetComponent<Transform>());
                createPointAnimation(txtAbility.GetComponent<Transform>());
                if (playerClass == "Mage")
                {
                    createPointAnimation(txtAttack.GetComponent<Transform>());
                }
                break;
            case "luck":
                tempAdderLuck += value;
                luck += value;
                break;
        }
        updateStats();
        // The pending version of the labels is used so the uncommitted attribute values stand out.
        updateTextStatsBeforeApplying();
    }

    private void setAttributesActive(bool value)
    {
        strButton.SetActive(value);
        agiButton.SetActive(value);
        intButton.SetActive(value);
        luckButton.SetActive(value);
        strImg.SetActive(value);
        agiImg.SetActive(value);
        intImg.SetActive(value);
        luckImg.SetActive(value);
    }

    /// <summary>
    /// Returns only the uncommitted points. After two pending strength points and one luck point, 3
    /// points come back and strength drops by 2.
    /// </summary>
    public void resetAttributes()
    {
        playSound("click");
        pointsToAllocate += tempAdderStrength + tempAdderAgility + tempAdderIntellect + tempAdderLuck;
        strength -= tempAdderStrength;
        tempAdderStrength = 0;
        agility -= tempAdderAgility;
        tempAdderAgility = 0;
        intellect -= tempAdderIntellect;
        tempAdderIntellect = 0;
        luck -= tempAdderLuck;
        tempAdderLuck = 0;

        applyButton.SetActive(false);
        resetButton.SetActive(false);
        updateStats();
        updateTextStats();
        characterBuilderPlayer.updateSize();
    }

    /// <summary>
    /// Same rollback as resetAttributes, without the sound, buttons or labels, since it runs during
    /// teardown.
    /// </summary>
    private void resetAttributesOnDestroy()
    {
        pointsToAllocate += tempAdderStrength + tempAdderAgility + tempAdderIntellect + tempAdderLuck;
        strength -= tempAdderStrength;
        tempAdderStrength = 0;
        agility -= tempAdderAgility;
        tempAdderAgility = 0;
        intellect -= tempAdderIntellect;
        tempAdderIntellect = 0;
        luck -= tempAdderLuck;
        tempAdderLuck = 0;
    }

    /// <summary>
    /// Zeroing the pending counters makes the added points permanent. levelUP(false) clears the
    /// level-up marker.
    /// </summary>
    public void applyAttribute()
    {
        playSound("click");
        tempAdderStrength = tempAdderAgility = tempAdderIntellect = tempAdderLuck = 0;
        applyButton.SetActive(false);
        resetButton.SetActive(false);
        if (startButton != null)
            startButton.SetActive(true);
        setAttributesActive(false);
        updateTextStats();

        levelUP(false);
    }

    public static string getReasonOfDeath()
    {
        return deathReason;
    }

    /// <summary>
    /// Known keys become fixed messages, and every key except hunger also unlocks a trophy. Any
    /// other text is used as the message as is.
    /// </summary>
    public static void reasonOfDeath(string val)
    {
        switch (val)
        {
            case "hunger":
                deathReason = "You died from hunger...";
                break;
            case "fire":
                deathReason = "You died from fire...";
                Trophy.unlockTrophy("die_fire");
                break;
            case "poison":
                deathReason = "You died from poison...";
                Trophy.unlockTrophy("die_poison");
                break;
            case "wildfire":
                deathReason = "You died from wildfire...";
                Trophy.unlockTrophy("die_wildfire");
                break;
            case "bleed":
                deathReason = "You bled to death...";
                Trophy.unlockTrophy("die_bleed");
                break;
            default:
                deathReason = val;
                break;
        }
    }

    /// <summary>
    /// Starts a fresh run. PlayerPrefs is wiped except the tutorial flag, chapters and displays are
    /// reset, and enemies are regenerated. Because setInitialValues sets current and maximum values
    /// equal before updateStats scales them, current values come out full: a Warrior goes from
    /// 50/50 to 86/86. Gold is left at -1.
    /// </summary>
    public void resetAllAttributes()
    {
        newGame = false;
        characterDisplayCreated = false;

        experience = 0;
        Canvas.GetComponent<MenuManager>().setNewGame(newGame);
        int useTut = PlayerPrefs.GetInt("isTutorial", 1);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("isTutorial", useTut);

        dayCount = 1;
        hunger = 0;
        unlockedChapters = new int[] { 1, 0, 0 };
        Inventory.resetDatabase();
        initiateSavedActionList();

        setInitialValues();
        initiateAttributes();
        reGenerateCharacterDisplays();
        generateEnemies();
        updateStats();
        updateTextStats();
        applyButton.SetActive(false);
        resetButton.SetActive(false);
        if (startButton != null)
        {
            startButton.SetActive(false);
        }
        setAttributesActive(true);
        initiatePlayerSavedCharacter();
        // Cleared here so the next save writes "restartGame" as 0.
        restartGame = false;

        if (characterBuilderPlayer != null)
        {
            characterBuilderPlayer.isInitiated = false;
        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.isInitiated = false;
        }

        if (characterBuilderPlayer != null)
        {
            characterBuilderPlayer.updateSprites();
        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
        gold = -1;
    }

    /// <summary>
    /// Raises an attribute without pending tracking, so resetAttributes cannot undo it. An unknown
    /// name changes nothing and passes a null effect name.
    /// </summary>
    public void addPermanentPoint(string attribute)
    {
        string art = null;
        switch (attribute)
        {
            case "strength":
                strength += 1;
                art = "str";
                break;
            case "agility":
                art = "agi";
                agility += 1;
                break;
            case "intellect":
                intellect += 1;
                art = "int";
                break;
            case "luck":
                luck += 1;
                art = "luc";
                break;
        }
        updateStats();
        updateTextStats();

        if (player != null)
        {
            player.createVisualEffect(art);
        }
    }

    /// <summary>
    /// The static players load their clip on each call and play it at the world origin. All are
    /// silent while sound is off.
    /// </summary>
    public static void playWoosh()
    {
        if (!soundOn)
            return;

        AudioClip clip = (AudioClip)Resources.Load("Audio/heal");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 0.5f);
    }

    public static void playMiss()
    {
        if (!soundOn)
            return;
        AudioClip clip = (AudioClip)Resources.Load("Audio/miss");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 1f);
    }

    public static void playError()
    {
        if (!soundOn)
            return;

        AudioClip clip = (AudioClip)Resources.Load("Audio/error_sound");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 1f);
    }

    public static void playClick()
    {
        if (!soundOn)
            return;

        AudioClip clip = (AudioClip)Resources.Load("Audio/click");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 0.5f);
    }

    public static void playBubbleSound()
    {
        if (!soundOn)
            return;

        AudioClip clip = (AudioClip)Resources.Load("Audio/bubble_sound");
        // Played at the camera's position at low volume.
        AudioSource.PlayClipAtPoint(clip, CameraController.getCamera().GetComponent<Transform>().position, 0.1f);
    }
    /// <summary>
    /// The click clip is cached in Awake; other names are loaded from Resources/Audio on each call.
    /// </summary>
    public void playSound(string soundName)
    {
        if (!soundOn)
            return;
        if (soundName == "click")
        {
            AudioSource.PlayClipAtPoint(clickSound, new Vector3(0, 0, 0), 0.4f);
        }
        else
        {
            AudioClip clip = (AudioClip)Resources.Load("Audio/" + soundName);
            AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), 0.4f);
        }
    }

    private void playSound(string soundName, float vol)
    {
        if (!soundOn)
            return;
        AudioClip clip = (AudioClip)Resources.Load("Audio/" + soundName);
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0), vol);
    }


    /// <summary>
    /// Spends one point when any remain, otherwise plays the error sound. The reset button appears
    /// after the first point and the apply button once none are left. The effect name is the short
    /// form used by createVisualEffect; without a player the cure sound plays instead.
    /// </summary>
    public void addPoint(string attribute)
    {
        if (pointsToAllocate > 0)
        {
            playSound("click");
            pointsToAllocate--;
            updateAttribute(attribute, 1);
            if (characterBuilderPlayer != null)
                characterBuilderPlayer.updateSize();
            if (!resetButton.activeSelf)
            {
                resetButton.SetActive(true);
            }
            if (pointsToAllocate == 0)
            {
                applyButton.SetActive(true);
            }

            checkArrow();

            string art = null;
            switch (attribute)
            {
                case "strength":
                    art = "str";
                    break;
                case "agility":
                    art = "agi";
                    break;
                case "intellect":
                    art = "int";
                    break;
                case "luck":
                    art = "luc";
                    break;
            }

            if (player != null)
            {
                player.createVisualEffect(art);
            }
            else
            {
                playSound("cure", 0.08f);
            }
        }
        else
        {
            playSound("error_sound", 0.1f);
        }
    }

    /// <summary>
    /// Remaining points show the arrow and the allocation buttons. Hiding the arrow leaves the
    /// buttons as they are.
    /// </summary>
    public void checkArrow()
    {
        if (arrowStats == null)
            return;
        if (pointsToAllocate > 0)
        {
            arrowStats.SetActive(true);
            setAttributesActive(true);
        }
        else
        {
            arrowStats.SetActive(false);
        }
    }

    public bool isPlayerOutOfStamina()
    {
        if (currentStamina <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Attaches a one-second point animation to a label. The label's parent must carry an Animator
    /// with a "glow" trigger.
    /// </summary>
    private void createPointAnimation(Transform parentTransform)
    {
        GameObject pointAnimation = Instantiate(Resources.Load("Misc/PointAddedAnimation")) as GameObject;
        Transform pointAnimationTransform = pointAnimation.GetComponent<Transform>();
        pointAnimationTransform.SetParent(parentTransform);
        pointAnimationTransform.localScale = parentTransform.localScale;
        pointAnimationTransform.position = parentTransform.position;
        parentTransform.parent.GetComponent<Animator>().SetTrigger("glow");
        Destroy(pointAnimation, 1f);
    }

    /// <summary>
    /// Like updateTextStats but with item bonuses included in the attribute values, and any
    /// attribute with pending points drawn in blue.
    /// </summary>
    public void updateTextStatsBeforeApplying()
    {
        txtHP.text = "" + (int)(health);
        txtMana.text = "" + (int)(mana);
        txtStamina.text = "" + (int)(stamina);
        txtAttack.text = ((adderAttack != 0) ? "<color=lime> (+ " + adderAttack + ") </color>" : "") + (int)(attack * 2 / 3f) + "-" + (int)attack;
        txtArmor.text = ((adderArmor != 0) ? "<color=lime> (+ " + (int)(adderArmor) + ") </color>" : "") + (int)(armor);
        txtAbility.text = "" + (int)(ability);
        txtStr.text = (tempAdderStrength == 0) ? "" + getStrength() : "<color=#00A5FFFF>" + getStrength() + "</color>";
        txtAgi.text = (tempAdderAgility == 0) ? "" + getAgility() : "<color=#00A5FFFF>" + getAgility() + "</color>";
        txtInt.text = (tempAdderIntellect == 0) ? "" + getIntellect() : "<color=#00A5FFFF>" + getIntellect() + "</color>";
        txtLuck.text = (tempAdderLuck == 0) ? "" + getLuck() : "<color=#00A5FFFF>" + getLuck() + "</color>";
        txtPointsToAllocate.text = pointsToAllocate + "";
    }

    /// <summary>
    /// In the arena only the level text is updated. The Palace shows current/max for health, mana
    /// and stamina; other scenes show maxima only. Attributes with item bonuses are shown as their
    /// total in lime.
    /// </summary>
    public void updateTextStats()
    {
        updateLevelText();

        if (scene == "BattleScene")
            return;
        txtLevel.text = ("Level " + level);
        txtClassName.text = playerClass;

        if (scene == "Palace")
        {
            txtHP.text = "" + (int)currentHealth + "/" + (int)health;
            txtMana.text = "" + (int)currentMana + "/" + (int)mana;
            txtStamina.text = "" + (int)currentStamina + "/" + (int)stamina;
        }
        else
        {
            txtHP.text = "" + (int)(health);
            txtMana.text = "" + (int)(mana);
            txtStamina.text = "" + (int)(stamina);
        }

        txtAttack.text = ((adderAttack != 0) ? "<color=lime> (+ " + adderAttack + ") </color>" : "") + (int)(attack * 2 / 3f) + "-" + (int)attack;
        txtArmor.text = ((adderArmor != 0) ? "<color=lime> (+ " + (int)(adderArmor) + ") </color>" : "") + (int)(armor);
        txtAbility.text = "" + (int)(ability);
        txtStr.text = (adderStrength == 0) ? "" + strength : "<color=lime>" + getStrength() + "</color>";
        txtAgi.text = (adderAgility == 0) ? "" + agility : "<color=lime>" + getAgility() + "</color>";
        txtInt.text = (adderIntellect == 0) ? "" + intellect : "<color=lime>" + getIntellect() + "</color>";
        txtLuck.text = (adderLuck == 0) ? "" + luck : "<color=lime>" + getLuck() + "</color>";
        txtPointsToAllocate.text = pointsToAllocate + "";
    }

    /// <summary>
    /// Returns the base attribute without item bonuses, unlike getMainAttribute, and without its
    /// class scaling.
    /// </summary>
    public int getGoverningAttribute()
    {
        if (playerClass == "Warrior")
        {
            return strength;
        }
        if (playerClass == "Rogue")
        {
            return agility;
        }
        return intellect;
    }
    /// <summary>
    /// Fraction of the way from the previous level's threshold to the next. At level 2 with 50
    /// experience the thresholds are about 25 and 100, giving 25 / 75 ≈ 0.33.
    /// </summary>
    public float getExpRatio()
    {
        float previousExpRequired = (float)(((level - 1) / experienceFactor) * ((level - 1) / experienceFactor));
        float currentExpRequired = (float)(((level) / experienceFactor) * ((level) / experienceFactor));
        float ratio = (experience - previousExpRequired) / (currentExpRequired - previousExpRequired);
        return ratio;
    }

    /// <summary>
    /// Can climb several levels at once. From level 1 with 0 experience, gaining 120 passes the
    /// thresholds near 25 and 100 and stops at level 3 (next near 225). That adds 6 points, with a
    /// 10 health and 10 mana top-up per level. Each level marks newLevel and plays the player's
    /// effect, so player must be set.
    /// </summary>
    public void addExperience(int value)
    {
        experienceRequired = (int)(((level) / experienceFactor) * ((level) / experienceFactor));
        experience += value;

        while (experience >= experienceRequired)
        {
            level += 1;
            pointsToAllocate += 3;

            levelUP(true);
            updateHealth(10);
            updateMana(10);
            experienceRequired = (int)(((level) / experienceFactor) * ((level) / experienceFactor));
            player.createLevelUpEffect();
            if (scene == "Palace")
            {
                checkArrow();
            }
        }
        updateLevelText();
    }

    private void updateLevelText()
    {
        if (playerLevelText != null)
        {
            playerLevelText.text = "Lv:" + level;
        }
    }

    public int getGold()
    {
        return gold;
    }

    /// <summary>
    /// Gold never drops below 0, and every change is written to PlayerPrefs at once.
    /// </summary>
    public void AddGold(int amount)
    {
        Debug.Log("Adding Gold: " + amount);
        gold += amount;
        if (gold < 0)
            gold = 0;
        PlayerPrefs.SetInt("gold", gold);
    }

    private void levelUP(bool val)
    {
        newLevel = val;
        PlayerPrefs.SetInt("newLevel", newLevel ? 1 : 0);
    }

    /// <summary>
    /// Stores the chosen class, then rebuilds the whole run so attributes and stats match it.
    /// </summary>
    public void setClass(string playerClass)
    {
        this.playerClass = playerClass;
        txtClassName.text = playerClass;
        playSound("charge");

        resetAllAttributes();
    }

    public void LoadScene(string sceneName, Slider slider)
    {
        this.slider = slider;
        StartCoroutine(LoadAsynchronously(sceneName));
    }

    /// <summary>
    /// Unity's load progress stops at 0.9 until activation, so dividing by 0.9 maps it onto the
    /// full 0–1 slider range.
    /// </summary>
    IEnumerator LoadAsynchronously(string sceneName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);

        while (!operation.isDone)
        {
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider.value = progress;
            yield return null;
        }
    }

    public int getDayCount()
    {
        return dayCount;
    }

    /// <summary>
    /// Each day adds 15 hunger and persists the day count. startFightWith calls it once per fight.
    /// </summary>
    public void addDay()
    {
        dayCount++;
        updateHunger(15);
        player.checkForHunger(false);
        PlayerPrefs.SetInt("daycount", dayCount);
    }

    public static void setRecovering(bool val)
    {
        PlayerPrefs.SetInt("isrecovering", val ? 1 : 0);
    }

    /// <summary>
    /// A consuming read: it returns the flag (true when never set) and then clears it.
    /// </summary>
    public static bool getRecovering()
    {
        bool isRecovering = (PlayerPrefs.GetInt("isrecovering", 1) == 1) ? true : false;
        setRecovering(false);
        return isRecovering;
    }

    /// <summary>
    /// Stores the enemy index before the load screen starts, so the next scene's Start reads the
    /// fight target from the save.
    /// </summary>
    public void startFightWith(int enemyId)
    {
        Debug.Log("Starting fight with enemy number: " + enemyId);
        currentOpponentIndex = enemyId;
        LoadScreen loadScreen = LoadScreen.transform.GetComponent<LoadScreen>();
        loadScreen.setScene("BattleScene");
        loadScreen.loadScene();

        Canvas.GetComponent<MenuManager>().ShowMenu(LoadScreen);
        addDay();
    }

    public string getClass()
    {
        return playerClass;
    }

    /// <summary>
    /// Builds 34 enemies, one per non-player display, with stats generated from each index.
    /// </summary>
    private void generateEnemies()
    {
        for (int i = 0; i < savedCharacterList.Length - 1; i++)
        {
            Enemy tempEnemy = new Enemy();
            tempEnemy.setGameStatus(this);
            tempEnemy.generateEnemyStats(i);
            enemyList[i] = tempEnemy;
        }
    }

    /// <summary>
    /// Same 34 enemies, restored from their saved state by id.
    /// </summary>
    private void loadEnemies()
    {
        for (int i = 0; i < savedCharacterList.Length - 1; i++)
        {
            Enemy tempEnemy = new Enemy();
            tempEnemy.ID = i;
            tempEnemy.setGameStatus(this);
            tempEnemy.loadEnemy();
            enemyList[i] = tempEnemy;
        }
    }

    private void saveEnemies()
    {
        //If you lost from opp
        if (scene == "BattleScene" && !gameWon)
            return;

        for (int i = 0; i < savedCharacterList.Length - 1; i++)
        {
            enemyList[i].saveEnemy();
        }
    }

    /// <summary>
    /// Binds enemy i to the fight: gold, resurrect, speed, loot shop and weapon type. Its name
    /// comes from display i + 1. The enemy's weapon id must resolve to an item in the inventory.
    /// </summary>
    public void setEnemy(int i)
    {
        Debug.Log("ENEMY #:" + i);
        currentEnemy = enemyList[i];
        currentEnemy.initiateGold();
        getOpp().setResurrect(currentEnemy.hasResurect());
        getOpp().setSpeed(currentEnemy.speed);
        lootShop.setEnemy(currentEnemy);
        int enemyWeaponId = currentEnemy.weaponID;
        Debug.Log(currentEnemy.enemyName + " ++++ENEMY WEAPON ID+++++ : " + enemyWeaponId);
        setCurrentEnemyWeapon(inventory.GetComponent<Inventory>().fetchItemByID(enemyWeaponId).weapontype);
        enemyName.text = savedCharacterList[i + 1].characterName;
        if (opponentLevelText != null)
            opponentLevelText.text = "Lv:" + currentEnemy.level;
    }

    public Enemy[] getEnemyList()
    {
        return enemyList;
    }
    /// <summary>
    /// Only the first 27 enemies (34 − 3 − 4) are considered, which skips bosses 27–29 and critters
    /// 30–33. Unlocks up to `number` living, locked enemies in index order and returns how many it
    /// opened.
    /// </summary>
    public int unlockEnemies(int number)
    {
        int count = 0;
        for (int i = 0; i < enemyList.Length - 3 - 4; i++)
        {
            if (count == number) { break; }
            Enemy en = enemyList[i];
            if (en.isAlive && en.getSavedCharacter().locked)
            {
                en.getSavedCharacter().locked = false;
                count++;
            }
        }
        return count;
    }

    public Enemy getEnemy(int id)
    {
        return enemyList[id];
    }

    /// <summary>
    /// Reads names.txt for the platform. On Android the file sits inside the package and is fetched
    /// through WWW, busy-waiting until done; elsewhere it is read directly. Lines are trimmed
    /// before use.
    /// </summary>
    private void readFile()
    {
        string path = string.Empty;
        WWW loadDB = null;
       
        if (Application.platform == RuntimePlatform.Android)
        {
            path = "jar:file://" + Application.dataPath + "!/assets/names.txt";
            loadDB = new WWW(path);
            while (!loadDB.isDone)
            {

            }
            text = loadDB.text;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) //If Platform is iPhone, it will look for your database inside "Raw" folder. 
        {
            path = Application.dataPath + "/Raw/names.txt";
            text = File.ReadAllText(path);
        }
        else//This will look for your database inside "StreamingAssets" folder(General PC).
        {
            path = Application.dataPath + "/StreamingAssets/names.txt";
            text = File.ReadAllText(path);
        }

        string[] lines;
        int total;
        using (StringReader reader = new StringReader(text))
        {
            List<string> lineString = new List<string>();
            string textLine;

            while ((textLine = reader.ReadLine()) != null)
            {
                lineString.Add(textLine.Trim());
            }
            lines = lineString.ToArray();
            total = lines.Length;

        }


        int[] unique = new int[namesList.Length];
        for (int i = 0; i < namesList.Length; i++)
        {
            unique[i] = -1;
        }

        int num = 0;
        // Indices 27–33 get fixed names. Every other index draws a random line not yet used. On a
        // duplicate, i-- followed by the loop's i++ retries the same index, while num keeps
        // counting every attempt. More than 1000 attempts stops the loop, bounding the work when
        // the file has too few distinct lines.
        for (int i = 0; i < namesList.Length; i++, num++)
        {
            switch (i)
            {
                case 27:
                    namesList[i] = "Crixus the Barbarian King";
                    break;
                case 28:
                    namesList[i] = "Orcus the Undead";
                    break;
                case 29:
                    namesList[i] = "Amadeus the War God";
                    break;
                case 30:
                    namesList[i] = "Dire Rat";
                    break;
                case 31:
                    namesList[i] = "Bat";
                    break;
                case 32:
                    namesList[i] = "Undead Warrior";
                    break;
                case 33:
                    namesList[i] = "Spooky Ghost";
                    break;
                default:
                    int randomNamePosition = UnityEngine.Random.Range(0, total);
                    if (arrayContainsValue(unique, randomNamePosition))
                    {
                        i--;
                        continue;
                    }
                    unique[i] = randomNamePosition;
                    namesList[i] = lines[randomNamePosition];
                    break;
            }
            savedCharacterList[i + 1].characterName = namesList[i];

            if (num > 1000)
            {
                break;
            }
        }

    }

    /// <summary>
    /// Linear scan; true on the first equal element.
    /// </summary>
    private bool arrayContainsValue(int[] array, int value)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == value)
            {
                return true;
            }
        }
        return false;
    }

    public void setGameWon()
    {
        gameWon = true;
    }

    /// <summary>
    /// 0 is the player, anything else the opponent. The bar is registered for Update only if
    /// initiate returns a component and it is not already in the list, so each bar is ticked once.
    /// </summary>
    public void updateBarHP(int playerOrOpponent)
    {
        if (playerOrOpponent == 0)
        {
            txtHP.text = "" + (int)(currentHealth) + "/" + (int)health;
            float f = currentHealth / health;
            TrailingBar tempBar = barHP.GetComponent<Transform>().GetComponent<TrailingBar>().initiate(f);
            if (tempBar != null)
            {
                if (trailingBar.IndexOf(tempBar) == -1)
                    trailingBar.Add(tempBar);
            }
        }
        else
        {
            opponentTxtHP.text = "" + (int)(currentEnemy.currentHP) + "/" + (int)(currentEnemy.HP);
            float f = currentEnemy.currentHP / currentEnemy.HP;
            TrailingBar tempBar = opponentBarHP.GetComponent<Transform>().GetComponent<TrailingBar>().initiate(f);
            if (tempBar != null)
            {
                if (trailingBar.IndexOf(tempBar) == -1)
                    trailingBar.Add(tempBar);
            }
        }
    }

    /// <summary>
    /// Only the player's mana bar animates; the opponent's fill is set directly.
    /// </summary>
    public void updateBarMP(int playerOrOpponent)
    {
        if (playerOrOpponent == 0)
        {
            txtMana.text = "" + (int)(currentMana) + "/" + (int)(mana);
            float f = currentMana / mana;
            TrailingBar tempBar = barMP.GetComponent<Transform>().GetComponent<TrailingBar>().initiate(f);
            if (tempBar != null)
            {
                if (trailingBar.IndexOf(tempBar) == -1)
                    trailingBar.Add(tempBar);
            }
        }
        else
        {
            opponentTxtMana.text = "" + (int)(currentEnemy.currentMP) + "/" + (int)(currentEnemy.MP);
            opponentBarMP.fillAmount = currentEnemy.currentMP / currentEnemy.MP;
        }
    }

    public void updateBarSP(int playerOrOpponent)
    {
        if (playerOrOpponent == 0)
        {
            txtStamina.text = "" + (int)(currentStamina) + "/" + (int)(stamina);
            float f = currentStamina / stamina;
            TrailingBar tempBar = barSP.GetComponent<Transform>().GetComponent<TrailingBar>().initiate(f);
            if (tempBar != null)
            {
                if (trailingBar.IndexOf(tempBar) == -1)
                    trailingBar.Add(tempBar);
            }
        }
        else
        {
            opponentTxtStamina.text = "" + (int)(currentEnemy.currentSP) + "/" + (int)(currentEnemy.SP);
            opponentBarSP.fillAmount = currentEnemy.currentSP / currentEnemy.SP;
        }
    }

    /// <summary>
    /// Rest restores mana (mana / 10 + intellect / 10) × ratio, health from the "sleep" action's
    /// damage × ratio, and stamina equal to maximum × ratio. With mana 23, intellect 1 and ratio 1
    /// that is 2 mana and a full 29 stamina.
    /// </summary>
    public void sleep(float ratio)
    {
        //mana, agi , health
        Action sleep = actionList[getActionId("sleep")];
        int mp = (int)((mana / 10f + getIntellect() / 10f) * ratio); //mana gain
        int sp = (int)((10 + agility / 2f) * ratio);//stamina gain
        int healthGain = (int)(sleep.getDamage() * ratio);//health gain
        updateHealth(healthGain);
        updateMana(mp);
        updateStamina(stamina * ratio);
    }

    /// <summary>
    /// True when the cost can be paid without going below zero; paying exactly all of it is
    /// allowed.
    /// </summary>
    public bool checkForMana(float manaCost)
    {
        if ((currentMana - manaCost) < 0)
        {
            return false;
        }
        else
            return true;
    }

    public bool checkForStamina(float staminaCost)
    {
        if ((currentStamina - staminaCost) < 0)
        {
            return false;
        }
        else
            return true;
    }
    /// <summary>
    /// Negative values deal damage. Health whose integer part is 0 or less counts as dead and is
    /// set to 0, so 0.6 health already dies. Healing is capped at the maximum and the floating text
    /// shows only what was applied: at 80/86, healing 10 shows +6. Returns whether the player is
    /// alive.
    /// </summary>
    public bool updateHealth(int dmg)
    {
        currentHealth += dmg;
        if ((int)currentHealth <= 0)
        {
            isAlive = false;
            currentHealth = 0;
        }
        else
        {
            isAlive = true;
        }

        float gained = dmg, difference = 0;
        if (currentHealth > health)
        {
            difference = currentHealth - health;
            currentHealth = health;
            gained -= difference;
        }

        if (gained > 0)
        {
            string str = "+" + ((int)gained);
            getPlayer().floatText(str, "lime", 1.4f);
        }
        updateBarHP(0);
        return isAlive;
    }
    /// <summary>
    /// A cost that would go below zero is refused, and nothing changes. Gains are capped at the
    /// maximum with the applied part shown. changeOccured lets the buttons re-check affordability
    /// on the next frame.
    /// </summary>
    public bool updateMana(float manaCost)
    {
        if ((currentMana + manaCost) < 0)
        {
            return false;
        }
        currentMana += manaCost;

        float gained = manaCost, difference = 0;
        if (currentMana > mana)
        {
            difference = currentMana - mana;
            currentMana = mana;
            gained -= difference;
        }

        if (gained > 0)
        {
            string str = "+" + ((int)gained);
            getPlayer().floatText(str, "#00A5FFFF", 1f);
        }
        updateBarMP(0);
        changeOccured = true;
        return true;
    }
    /// <summary>
    /// Same refusal and cap as updateMana, without floating text.
    /// </summary>
    public bool updateStamina(float staminaCost)
    {
        if ((currentStamina + staminaCost) < 0)
        {
            return false;
        }
        currentStamina += staminaCost;

        float gained = staminaCost, difference = 0;
        if (currentStamina > stamina)
        {
            difference = currentStamina - stamina;
            currentStamina = stamina;
            gained -= difference;
        }

        updateBarSP(0);
        changeOccured = true;
        return true;
    }

    public bool didChangeOccur()
    {
        return changeOccured;
    }

    public void setChangeOccured()
    {
        changeOccured = true;
    }

    public float getActionSP(string actionName)
    {
        return actionList[getActionId(actionName)].getStaminaCost();
    }

    public Sprite getActionSprite(string actionName)
    {
        return actionSpriteList[getActionId(actionName)];
    }

    public Sprite[] getActionSpriteList()
    {
        return actionSpriteList;
    }

    /// <summary>
    /// Icons 62 and 63 of the action icon sheet: 1 gives 62, anything else 63.
    /// </summary>
    public Sprite getHungerSprite(int i)
    {
        if (i == 1)
        {
            return actionSpriteList[62];
        }
        return actionSpriteList[63];
    }

    public float getActionDamage(string actionName)
    {
        return actionList[getActionId(actionName)].getDamage();
    }

    /// <summary>
    /// An out-of-range id raises an exception, which is caught and turned into null.
    /// </summary>
    public Action getAction(int actionId)
    {
        try
        {
            return actionList[actionId];
        }
        catch (Exception)
        {
            return null;
        }
    }

    public List<Action> getActionList()
    {
        return actionList;
    }

    /// <summary>
    /// Starts at a random index and walks forward, wrapping around, to the first action of the
    /// given type that is not in the array. After 10000 steps without a match it returns 0.
    /// </summary>
    public int fetchRandomActionByType(int type, int[] array)
    {
        int size = actionList.Count;
        int randomed = UnityEngine.Random.Range(0, 10000) % size;
        int count = 0;
        while (actionList[randomed].type != type || arrayContainsValue(array, randomed))
        {
            do
            {
                randomed = (randomed + 1) % size;
                count++;
                if (count > 10000)
                    return 0;
            } while (arrayContainsValue(array, randomed));

        }
        return randomed;
    }

    private void loadEquipmentSprites()
    {
        equipmentHelmetSprite = Resources.LoadAll<Sprite>("Sprites/Unit/character_items_helmets");
        equipmentWeaponSprite = Resources.LoadAll<Sprite>("Sprites/Unit/character_items_weapons");
        equipmentArmorSprite = Resources.LoadAll<Sprite>("Sprites/Unit/character_items_armors");
        equipmentShieldSprite = Resources.LoadAll<Sprite>("Sprites/Unit/character_items_shields");
    }

    public Sprite[] getTrophySprites()
    {
        return trophySprites;
    }

    /// <summary>
    /// Reads Actions.json and Trophies.json for the platform (through WWW on Android). Each entry's
    /// position becomes its id in actionList or trophyList.
    /// </summary>
    private void generateActionsAndTrophies()
    {
        string filePath = string.Empty;
        string filePath2 = string.Empty;
        WWW loadDB = null;

        if (Application.platform == RuntimePlatform.Android)
        {
            filePath = "jar:file://" + Application.dataPath + "!/assets/Actions.json";
            filePath2 = "jar:file://" + Application.dataPath + "!/assets/Trophies.json";
            loadDB = new WWW(filePath);
            while (!loadDB.isDone)
            {
                //load db
            }
            actionData = JsonMapper.ToObject(loadDB.text);

            loadDB = new WWW(filePath2);
            while (!loadDB.isDone)
            {
                //loadDb
            }
            trophyData = JsonMapper.ToObject(loadDB.text);

        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) //If Platform is iPhone, it will look for your database inside "Raw" folder. 
        {
            filePath = Application.dataPath + "/Raw/Actions.json";
            filePath2 = Application.dataPath + "/Raw/Trophies.json";
            actionData = JsonMapper.ToObject(File.ReadAllText(filePath));
            trophyData = JsonMapper.ToObject(File.ReadAllText(filePath2));
        }
        else//This will look for your database inside "StreamingAssets" folder(General PC).
        {
            filePath = Application.dataPath + "/StreamingAssets/Actions.json";
            filePath2 = Application.dataPath + "/StreamingAssets/Trophies.json";
            actionData = JsonMapper.ToObject(File.ReadAllText(filePath));
            trophyData = JsonMapper.ToObject(File.ReadAllText(filePath2));

        }

        for (int i = 0; i < actionData.Count; i++)
        {
            actionList.Add(new Action(actionData[i], this));
        }

        for (int i = 0; i < trophyData.Count; i++)
        {
            trophyList.Add(new Trophy(trophyData[i]));
        }
    }

    public static void unlockTrophy(int trophyId)
    {
        if (trophyList[trophyId].unlock())
        {
            Debug.Log("NEED TO ANIMATE TROPHY");
        }
    }

    /// <summary>
    /// First trophy with that name decides the result; an unknown name counts as locked.
    /// </summary>
    public static bool isTrophyUnlocked(string trophyName)
    {
        for (int i = 0; i < trophyList.Count; i++)
        {
            Trophy trop = trophyList[i];
            if (trop.getName() == trophyName)
            {
                return trop.getIsUnlocked();
            }
        }
        return false;
    }

    /// <summary>
    /// Unlocks only the first trophy with that name; an unknown name is ignored.
    /// </summary>
    public static void unlockTrophy(string trophyName)
    {
        for (int i = 0; i < trophyList.Count; i++)
        {
            Trophy trop = trophyList[i];
            if (trop.getName() == trophyName)
            {
                trop.unlock();
                return;
            }
        }
    }

    public void showDialog()
    {
        Canvas.GetComponent<MenuManager>().showDialogScreen();
    }

    /// <summary>
    /// Resumes the opponent after a dialog. After the final boss it opens the game-finished menu
    /// instead of continuing.
    /// </summary>
    public void unPauseDialog()
    {
        opponentController.isPause = false;
        if (gameIsFinished)
        {
            player.getMenuManager().ShowGameFinished();
        }
    }

    public void stopWait()
    {
        opponentController.isWait = false;
    }

    public void setOpponentController(OpponentController opponentController)
    {
        this.opponentController = opponentController;
    }

    public OpponentController getOpponentController()
    {
        return opponentController;
    }

    /// <summary>
    /// Pauses the opponent while the boss screen shows dialog id.
    /// </summary>
    public void setUpDialog(int id)
    {
        opponentController.isPause = true;
        bossScreen.initiate(id);
    }

    /// <summary>
    /// Picks qty distinct actions of a type, never below id 4, so base actions are never offered.
    /// After 1000 attempts the last draw is kept even if it fails the checks, and this is logged.
    /// Each pick becomes a SavedAction in slot i at level 3.
    /// </summary>
    public SavedAction[] getRandomActions(int type, int qty)
    {
        SavedAction[] randomActionList = new SavedAction[qty];
        for (int i = 0; i < qty; i++)
        {
            int genRand;
            int attempts = 0;
            while (true)
            {
                attempts++;
                genRand = UnityEngine.Random.Range(4, actionList.Count);

                if (attempts >= 1000)
                {
                    break;
                }

                if (!isActionOfType(genRand, type))
                    continue;
                if (isActionInArray(genRand, randomActionList))
                    continue;
                break;
            }

            randomActionList[i] = new SavedAction(actionSpriteList);
            randomActionList[i].initiate(i, 3, genRand);
            if (attempts >= 1000)
            {
                Debug.Log("COUNT ERROR " + attempts);
            }
        }
        return randomActionList;
    }

    public bool isActionOfType(int actionID, int type)
    {
        if (type == 3)
        {
            return false;
        }

        if (actionList[actionID].type == type)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Empty entries are skipped, so a partly filled array can be checked while it is being built.
    /// </summary>
    public bool isActionInArray(int value, SavedAction[] savedActionArray)
    {
        for (int i = 0; i < savedActionArray.Length; i++)
        {
            if (savedActionArray[i] == null)
                continue;
            if (savedActionArray[i].getActionID() == value)
            {
                return true;
            }
        }

        return false;
    }

    public bool isActionExists(int value)
    {
        for (int i = 0; i < savedActionList.Length; i++)
        {
            if (savedActionList[i].getActionID() == value)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Ignores id and locks the button last passed to doAction.
    /// </summary>
    public void lockAction(int id)
    {
        if (currentActionButton != null)
        {
            currentActionButton.setLock();
        }
    }

    public void destroy(GameObject someGameObject)
    {
        Destroy(someGameObject);
    }

    public GameObject instantiate(GameObject somePrefab)
    {
        return Instantiate(somePrefab);
    }

    private PointerListener currentActionButton = null;
    /// <summary>
    /// Ids 0–3 are the base actions, called directly on the player. Every other id is cast with
    /// that action's cast time and name. The button is remembered so lockAction can lock it.
    /// </summary>
    public void doAction(int id, PointerListener currentActionButton)
    {
        this.currentActionButton = currentActionButton;
        switch (id)
        {
            //attack
            case 0:
                player.attack();
                break;
            //block
            case 1:
                player.block();
                break;
            //shout
            case 2:
                player.shout();
                break;
            //rest
            case 3:
                player.sleep();
                break;

            default:
                player.cast(actionList[id].getCastTime(), actionList[id].getName(), id, false);
                break;
        }
    }

    public CameraController getCameraController()
    {
        return cameraController;
    }

    public void shakeCameraVertical()
    {
        cameraController.verticalShake();
    }

    public void shakeCameraHorizontal()
    {
        cameraController.horizontalShake();
    }

    /// <summary>
    /// Character-builder effects for player (0) or opponent. Bosses are skipped because their
    /// sprite comes from a boss prefab, not the builder; the same holds for the three methods
    /// below.
    /// </summary>
    public void transformBerserk(int playerOrOpponent)
    {
        if (playerOrOpponent == 0)
        {
            characterBuilderPlayer.transformBerserk();
        }
        else
        {
            if (opponent.isBoss)
                return;
            characterBuilderOpponent.transformBerserk();
        }
    }

    public void transformStrengthen(int playerOrOpponent)
    {
        if (playerOrOpponent == 0)
        {
            characterBuilderPlayer.transformStrengthen();
        }
        else
        {
            if (opponent.isBoss)
                return;
            characterBuilderOpponent.transformStrengthen();
        }
    }


    public void revertFromBerserk(int playerOrOpponent)
    {
        if (playerOrOpponent == 0)
        {
            characterBuilderPlayer.revertFromBerserk();
        }
        else
        {
            if (opponent.isBoss)
                return;

            characterBuilderOpponent.revertFromBerserk();
        }
    }

    public void revertFromStrengthen(int playerOrOpponent)
    {
        if (playerOrOpponent == 0)
        {
            characterBuilderPlayer.revertFromStrenghten();
        }
        else
        {
            if (opponent.isBoss)
                return;
            characterBuilderOpponent.revertFromStrenghten();
        }
    }

    public void revert(int playerOrOpponent)
    {
    }

    /// <summary>
    /// Buttons whose index is below 4 + ability are usable: with ability 2 the first six. During
    /// berserk every usable button except indices 0 and 3 is locked. Action 22 gives resurrect only
    /// while its button is usable.
    /// </summary>
    public void refreshActionButtons()
    {
        for(int i = 0; i < pointerListenerList.Count; i++)
        {
            PointerListener tempAction = pointerListenerList[i];
            if (i < 4 + ability)
            {
                if (getPlayer().getBerserk())
                {
                    if (i != 0 && i != 3)
                    {
                        tempAction.setLock();
                    }
                }
                else
                {
                    tempAction.unlock();
                }
                if (tempAction.id == 22)
                {
                    getPlayer().setResurrect(true);
                }
            }
            else
            {
                tempAction.setLock();
                if (tempAction.id == 22)
                {
                    getPlayer().setResurrect(false);
                }
            }
        }
    }

    /// <summary>
    /// Removes the first action-22 button, clears the saved slot holding it (unlearned, id -1),
    /// destroys the button and turns resurrect off.
    /// </summary>
    public void removeResurrect()
    {
        for (int i = 0; i < pointerListenerList.Count; i++)
        {
            PointerListener tempAction = pointerListenerList[i];
            if (tempAction.id == 22)
            {
                getPlayer().setResurrect(false);
                pointerListenerList.RemoveAt(i);
                for (int a = 0; a < savedActionList.Length; a++) {
                    SavedAction savedAct = savedActionList[a];
                    if (savedAct.getActionID() == tempAction.id)
                    {
                        savedAct.unlearnAction();
                        savedAct.setActionID(-1);
                        break;
                    }
                }
                Destroy(tempAction.gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Same usable-range rule as refreshActionButtons, but index 2 keeps its current state.
    /// </summary>
    public void refreshActionButtonsCharge()
    {
        for (int i = 0; i < pointerListenerList.Count; i++)
        {
            if (i == 2)
            {
                continue;
            }
            if (i < 4 + ability)
            {
                pointerListenerList[i].unlock();
            }
            else
            {
                pointerListenerList[i].setLock();
            }
        }
    }

    /// <summary>
    /// Orders learned actions by learnedSlotID and creates one button per filled slot, in that
    /// order. Category -1 actions become passive; a passive action 22 grants resurrect.
    /// changeOccured lets every new button refresh on the next frame.
    /// </summary>
    private void generateActionButtons()
    {
        SavedAction[] actionButtonList = new SavedAction[SavedAction.learnedSlot.Length];
        for (int i = 0; i < savedActionList.Length; i++)
        {
            if (savedActionList[i].isLearned)
            {
                actionButtonList[savedActionList[i].learnedSlotID] = savedActionList[i];
            }
        }
        for (int i = 0; i < actionButtonList.Length; i++)
        {
            if (actionButtonList[i] == null)
                continue;
            GameObject actionButton = Instantiate(actionButtonPrefab);
            Transform actionButtonTransform = actionButton.GetComponent<Transform>();
            actionButtonTransform.SetParent(actionButtonPanel);
            actionButtonTransform.position = transform.position;
            actionButtonTransform.localScale = new Vector3(1f, 1f, 1f);
            actionButtonTransform.GetChild(0).GetComponent<Image>().sprite = actionButtonList[i].getSprite();
            PointerListener pointerListener = actionButtonTransform.GetComponent<PointerListener>();
            pointerListener.initiate(actionButtonList[i].getActionID(), this);

            if (actionList[actionButtonList[i].getActionID()].category == -1)
            {
                pointerListener.setPassive();
                if (pointerListener.id == 22)
                {
                    getPlayer().setResurrect(true);
                }
            }

            pointerListenerList.Add(pointerListener);
        }
        changeOccured = true;
    }

    public Action getActionByID(int id)
    {
        return actionList[id];
    }

    public Action getAction(string actionName)
    {
        int id = getActionId(actionName);
        return actionList[id];
    }

    /// <summary>
    /// Returns the last action with that name, or -1 when there is none. Callers index actionList
    /// with the result, so an unknown name throws there.
    /// </summary>
    public int getActionId(string actionName)
    {
        int return_value = -1;
        bool foundIt = false;
        for (int i = 0; i < actionList.Count; i++)
        {
            if (actionList[i].getName() == actionName)
            {
                return_value = i;
                foundIt = true;
            }

        }

        if (!foundIt)
        {
            return return_value;
        }
        return return_value;
    }

    /// <summary>
    /// Slots 0–3 hold base actions 0–3; the rest are empty (-1).
    /// </summary>
    private void initiateSavedActionList()
    {
        for (int i = 0; i < savedActionList.Length; i++)
        {
            savedActionList[i] = new SavedAction(actionSpriteList);
            if (i < 4)
            {
                savedActionList[i].initiate(i, 0, i);
            }
            else
            {
                savedActionList[i].initiate(i, 0, -1);
            }
        }
    }

    /// <summary>
    /// Fills the first empty slot with the action, or logs and does nothing when all 21 are taken.
    /// </summary>
    private void addActionToPanel(int actionID)
    {
        int openSlotID = findEmptyActionSlot();
        if (openSlotID == -1)
        {
            Debug.Log("NO EMPTY SLOT FOUND - CANNOT LEARN MORE");
            return;
        }

        savedActionList[openSlotID].initiate(openSlotID, 0, actionID);
    }

    private int findEmptyActionSlot()
    {
        for (int i = 0; i < savedActionList.Length; i++)
        {
            if (savedActionList[i].getActionID() == -1)
            {
                return savedActionList[i].slotID;
            }
        }
        return -1;
    }

    public SavedAction[] getSavedActions()
    {
        return savedActionList;
    }

    public int getAbility()
    {
        return (int)ability;
    }

    /// <summary>
    /// Puts the acting side's sprites in front and the other side's behind; a boss counts as the
    /// opponent.
    /// </summary>
    public void bringToFront(bool boolIsPlayer)
    {
        if (boolIsPlayer)
        {
            if (characterBuilderPlayer != null)
            {
                characterBuilderPlayer.bringToFront();
            }
            if (characterBuilderOpponent != null)
            {
                characterBuilderOpponent.brintToBack();
            }
            if (boss != null)
            {
                boss.bringToBack();
            }
        }
        else
        {
            if (characterBuilderPlayer != null)
            {
                characterBuilderPlayer.brintToBack();
            }
            if (characterBuilderOpponent != null)
            {
                characterBuilderOpponent.bringToFront();
            }
            if (boss != null)
            {
                boss.bringToFront();
            }
        }
    }

    /// <summary>
    /// Appearance edits apply to display 0 (the player) and redraw both player builders. The same
    /// pattern repeats for beard, hair, colour, eyes, random look and equipment.
    /// </summary>
    public void changeBody(int id)
    {
        playSound("click");
        savedCharacterList[0].changeBody(id);
        if (characterBuilderPlayer != null)
        {
            characterBuilderPlayer.updateSprites();
        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }

    public void changeBeard(int id)
    {
        playSound("click");
        savedCharacterList[0].changeBeard(id);
        if (characterBuilderPlayer != null)
        {
            characterBuilderPlayer.updateSprites();
        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }

    public void changeHair(int id)
    {
        playSound("click");
        savedCharacterList[0].changeHair(id);
        if (characterBuilderPlayer != null)
        {
            characterBuilderPlayer.updateSprites();
        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }
    public void changeHairColor(int id)
    {
        playSound("click");
        savedCharacterList[0].changeHairColor(id);
        if (characterBuilderPlayer != null)
        {
            characterBuilderPlayer.updateSprites();
        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }
    private void changeEyes(int id)
    {
        playSound("click");
        savedCharacterList[0].changeEyes(id);
        if (characterBuilderPlayer != null)
        {
            characterBuilderPlayer.updateSprites();
        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }

    public void generateRandomCharacter()
    {
        playSound("click");
        savedCharacterList[0].generateRandomChar();
        if (characterBuilderPlayer != null)
        {
            characterBuilderPlayer.updateSprites();
        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }

    public void updateEquipment(int[] equipment, bool hidesHair)
    {
        savedCharacterList[0].updateEquipment(equipment, hidesHair);
        if (characterBuilderPlayer != null)
        {
            characterBuilderPlayer.updateSprites();
        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }
    }

    public void setCurrentWeapon(string weaponType)
    {
        currentWeapon = weaponType;
    }
    public void setCurrentEnemyWeapon(string weaponType)
    {
        currentEnemyWeapon = weaponType;
    }

    public string getWeapon(bool isPlayer)
    {
        if (isPlayer)
        {
            return currentWeapon;
        }
        else
        {
            return currentEnemyWeapon;
        }
    }

    /// <summary>
    /// Needs sprites, palettes and equipment sprites loaded first. Slot 0 is built as the player;
    /// slot 1, the first opponent, starts unlocked.
    /// </summary>
    private void generateCharacterDisplays()
    {
        for (int i = 0; i < savedCharacterList.Length; i++)
        {
            savedCharacterList[i] = new SavedCharacterDisplay(beardSprite, hairSprite, bodySprite, eyeSprite, eyeBrowSprite, equipmentHelmetSprite, equipmentWeaponSprite, equipmentShieldSprite, equipmentArmorSprite, hairColors, eyeColors);
            if (i == 0)
            {
                savedCharacterList[i].generatePlayer();
            }
            else if (i == 1)
            {
                savedCharacterList[i].locked = false;
            }
        }
    }
    /// <summary>
    /// Clears the player's items, then re-rolls displays 1–30 and clears their items. Displays
    /// 31–34 keep their look. Only display 1 is unlocked here.
    /// </summary>
    private void reGenerateCharacterDisplays()
    {
        newGame = true;
        //This will reset item
        savedCharacterList[0].resetItems();
        if (characterBuilderPlayer != null)
        {
            characterBuilderPlayer.updateSprites();
        }
        if (characterBuilderPlayerImage != null)
        {
            characterBuilderPlayerImage.updateSprites();
        }

        for (int i = 1; i < 31; i++)
        {
            savedCharacterList[i].generateRandomChar();
            savedCharacterList[i].resetItems();
            if (i == 1)
            {
                savedCharacterList[i].locked = false;
            }
        }

    }

    public SavedCharacterDisplay getPlayerSavedCharacter()
    {
        return savedCharacterList[0];
    }

    /// <summary>
    /// Maps enemy index to display index (one higher).
    /// </summary>
    public SavedCharacterDisplay getSavedCharacter(int i)
    {
        return savedCharacterList[i + 1];
    }

    /// <summary>
    /// Each display field is saved under its own key with the display index as suffix.
    /// "characterDisplayCreated" lets later runs load instead of regenerate.
    /// </summary>
    private void saveCharacterDisplay()
    {
        //If you lost from player
        if (scene == "BattleScene" && !gameWon)
            return;

        for (int i = 0; i < savedCharacterList.Length; i++)
        {
            PlayerPrefs.SetInt("hairID" + i, savedCharacterList[i].hairID);
            PlayerPrefs.SetInt("bodyID" + i, savedCharacterList[i].bodyID);
            PlayerPrefs.SetInt("beardID" + i, savedCharacterList[i].beardID);
            PlayerPrefs.SetInt("hairColorID" + i, savedCharacterList[i].hairColorID);
            PlayerPrefs.SetInt("eyeColorID" + i, savedCharacterList[i].eyeColorID);
            PlayerPrefs.SetInt("weaponID" + i, savedCharacterList[i].weaponID);
            PlayerPrefs.SetInt("armorID" + i, savedCharacterList[i].armorID);
            PlayerPrefs.SetInt("helmetID" + i, savedCharacterList[i].helmetID);
            PlayerPrefs.SetInt("shieldID" + i, savedCharacterList[i].shieldID);
            PlayerPrefs.SetInt("hidesHair" + i, savedCharacterList[i].hidesHair ? 1 : 0);
            PlayerPrefs.SetInt("alive" + i, savedCharacterList[i].alive ? 1 : 0);
            PlayerPrefs.SetInt("locked" + i, savedCharacterList[i].locked ? 1 : 0);
            PlayerPrefs.SetString("charName" + i, savedCharacterList[i].characterName);
        }
        characterDisplayCreated = true;
        PlayerPrefs.SetInt("characterDisplayCreated", characterDisplayCreated ? 1 : 0);
    }
    /// <summary>
    /// Without that flag the generated displays are kept. Missing keys make a display alive, locked
    /// and named "N/A".
    /// </summary>
    public void loadCharacterDisplay()
    {
        characterDisplayCreated = (PlayerPrefs.GetInt("characterDisplayCreated", 0) == 1) ? true : false;
        if (!characterDisplayCreated)
        {
            Debug.Log("DO NOT LOAD CHARACTER DISPLAYS");
            return;
        }

        for (int i = 0; i < savedCharacterList.Length; i++)
        {
            savedCharacterList[i].hairID = PlayerPrefs.GetInt("hairID" + i);
            savedCharacterList[i].bodyID = PlayerPrefs.GetInt("bodyID" + i);
            savedCharacterList[i].beardID = PlayerPrefs.GetInt("beardID" + i);
            savedCharacterList[i].hairColorID = PlayerPrefs.GetInt("hairColorID" + i);
            savedCharacterList[i].eyeColorID = PlayerPrefs.GetInt("eyeColorID" + i);
            savedCharacterList[i].weaponID = PlayerPrefs.GetInt("weaponID" + i);
            savedCharacterList[i].armorID = PlayerPrefs.GetInt("armorID" + i);
            savedCharacterList[i].helmetID = PlayerPrefs.GetInt("helmetID" + i);
            savedCharacterList[i].shieldID = PlayerPrefs.GetInt("shieldID" + i);
            savedCharacterList[i].hidesHair = (PlayerPrefs.GetInt("hidesHair" + i) == 0) ? false : true;
            savedCharacterList[i].alive = (PlayerPrefs.GetInt("alive" + i, 1) == 0) ? false : true;
            savedCharacterList[i].locked = (PlayerPrefs.GetInt("locked" + i, 1) == 0) ? false : true;
            savedCharacterList[i].characterName = PlayerPrefs.GetString("charName" + i, "N/A");
        }
    }

    /// <summary>
    /// Equipment ids of -1 mean nothing equipped.
    /// </summary>
    private void initiatePlayerSavedCharacter()
    {
        savedCharacterList[0].weaponID = -1;
        savedCharacterList[0].armorID = -1;
        savedCharacterList[0].helmetID = -1;
        savedCharacterList[0].shieldID = -1;
        savedCharacterList[0].hidesHair = false;
        savedCharacterList[0].alive = true;
        savedCharacterList[0].locked = false;
        savedCharacterList[0].characterName = "N/A";
    }

    /// <summary>
    /// Reads two hex digits per channel in RRGGBBAA order and scales each to 0–1, so "FF0000FF"
    /// becomes (1, 0, 0, 1). Longer strings are logged, and only their first eight characters are
    /// used.
    /// </summary>
    private Color getColor(string colorStr)
    {
        if (colorStr.Length > 8)
        {
            Debug.Log("ERROR COLOR STRING: " + colorStr);
        }

        int r = Convert.ToInt32(string.Empty + (colorStr[0]) + colorStr[1], 16);
        int g = Convert.ToInt32(string.Empty + (colorStr[2]) + colorStr[3], 16);
        int b = Convert.ToInt32(string.Empty + (colorStr[4]) + colorStr[5], 16);
        int a = Convert.ToInt32(string.Empty + (colorStr[6]) + colorStr[7], 16);


        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    private string getColorString(Color color)
    {
        return string.Format("{0,2:X}{1,2:X}{2,2:X}{3,2:X}", color.r, color.g, color.b, color.a);
    }
}
