/*
 * Models one battle opponent as a plain object whose stats are rolled, equipped, saved and then
 * used in combat. generateEnemyStats picks a random class and spends random attribute points
 * scaled by the ID, with IDs 27 to 29 turned into fixed bosses and IDs 30 and up into critters.
 * generateItem then, on its first run only, rolls equipment, folds item and action bonuses into
 * the stats, marks the enemy loaded and writes everything to PlayerPrefs under keys suffixed with
 * the ID. loadEnemy reads those keys back, and ToString calls it before building the inspect text.
 * Combat code changes current HP, MP and SP through the update methods, which cap at the maxima
 * and push bar and floating-text updates through gameStatus, so gameStatus must be assigned before
 * generating stats or changing pools.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component class for each enemy.
/// </summary>
public class Enemy {

    /// <summary>
    /// A representative representation of the enemy HP/MP/SP/Armor.
    /// </summary>
    public float HP, MP, SP, armor, magicArmor, attack, speed = 1.5f;

    /// <summary>
    /// Base Attributes.
    /// </summary>
    public int ability, strength, agility, intellect, luck, level;

    /// <summary>
    /// The gold still available to be taken from the enemy.
    /// </summary>
    private int gold;

    /// <summary>
    /// Generated stats based on base attributes. Describes chance of using certain attributes.
    /// </summary>
    public int chanceToLifeSteal, chanceToBleed, chanceToStun, chanceToMiss, chanceToEvade, chanceToCrit, chanceToBounce;

    /// <summary>
    /// Decides enemy appearance type.
    /// </summary>
    public string enemyClass;

    /// <summary>
    /// Current HP/MP/SP of the character.
    /// </summary>
    public float currentHP, currentMP, currentSP;

    /// <summary>
    /// Becomes false when the enemy is killed.
    /// </summary>
    public bool isAlive = true;

    /// <summary>
    /// Available actions, determined by ability.
    /// </summary>
    public int[] availableAction = new int[31];

    /// <summary>
    /// Reference to the gameStatus class to extract information from extrenal classes.
    /// </summary>
    public GameStatus gameStatus;

    /// <summary>
    /// Reference to the item database to get item descriptions.
    /// </summary>
    private ItemDatabase database;

    /// <summary>
    /// The ID of the enemy for the list of enemies.
    /// </summary>
    public int ID;

    /// <summary>
    /// Stores the selected item for weapon, helmet, armor, and boots.
    /// </summary>
    public int[] items = new int[] { -1, -1, -1, -1 };

    /// <summary>
    /// The list of available items.
    /// </summary>
    public int[] helmets = new int[] { 20, 21, 22, 24, 25, 26, 27, 28, 30, 31, 32, 33, 35, 37 };
    /// <summary>
    /// Copied from items[0] when generateItem resolves the weapon slot, and saved and reloaded
    /// under the weapId key; loadEnemy sets it to 0 when nothing was saved for this ID.
    /// </summary>
    public int weaponID;

    /// <summary>
    /// Flag to show if the enemy is a boss. Bosses also have unique IDs
    /// </summary>
    public bool isBoss, isCritter;

    /// <summary>
    /// The enemy name for off character purposes.
    /// </summary>
    public string enemyName;

    /// <summary>
    /// Zero until generateItem finishes its first run, then 1; it is saved with the enemy, so a
    /// reloaded enemy skips rerolling equipment and re-adding item and action bonuses that its
    /// saved stats already contain.
    /// </summary>
    private int loaded;

    /// <summary>
    /// The character that will display on the battle screen to represent the enemy.
    /// </summary>
    private SavedCharacterDisplay savedCharater;

    /// <summary>
    /// Returns the current health as a fraction of the maximum health.
    /// </summary>
    public float getPercentHP()
    {
        // Divides current by maximum HP, so 30 of 120 gives 0.25; a maximum of zero yields a
        // non-finite float rather than an exception. getHPRatio computes the same value.
        return (currentHP / HP);
    }

    /// <summary>
    /// Gets the savedCharacter to display on the battle screen to represent the enemy.
    /// </summary>
    public SavedCharacterDisplay getCharacter()
    {
        return savedCharater;
    }

    /// <summary>
    /// Returns true if the desired monster can use a resurrectiond method.
    /// </summary>
    public bool hasResurect()
    {
        // Scans every slot, including the -1 fillers, for action ID 22 and stops at the first
        // match.
        for (int i = 0; i < this.availableAction.Length; i++)
        {
            if (this.availableAction[i] == 22)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Handles description of enemies after inspecting (eye icon).
    /// </summary>
    public override string ToString()
    {
        // Reloads every persisted field from PlayerPrefs before formatting, so any in-memory
        // change made since the last saveEnemy is replaced by the saved value wherever a key
        // exists.
        this.loadEnemy();

        // Height is in inches and grows with strength: strength 10 gives (int)(65 + 10.33) = 75,
        // shown later as 6'3".
        int height = (int)(65 + 1.0333333f * strength);
        int bmi = 0;
        int weight = 0;

        string title = string.Empty;
        string stats = string.Empty;
        string name = string.Empty;

        // Determines values based off classification.
        switch (enemyClass)
        {
            case "Warrior":
                int warriorBaseBmi = 16;
                // The test compares 16 + strength against 14, so any strength of -1 or more picks
                // 29; with strength 10 and height 75, weight = (int)(75 * 75 * 29 / 703.0f) =
                // (int)232.04 = 232 lbs. The integer product is formed before the float division.
                bmi = warriorBaseBmi + strength > 14 ? warriorBaseBmi + 13 : warriorBaseBmi + strength;
                weight = (int)(height * height * bmi / 703.0f);
                break;
            case "Rogue":
                int rogueBaseBmi = 16;
                // Precedence makes this 16 + (strength / 3 * 2) > 8 with integer division, so
                // strength 4 gives 16 + 2 = 18 > 8 and bmi 24; only the false branch adds the raw
                // strength.
                bmi = rogueBaseBmi + strength / 3 * 2 > 8 ? rogueBaseBmi + 8 : rogueBaseBmi + strength;
                weight = (int)(height * height * bmi / 703.0f);
                break;
            case "Mage":
                int mageBaseBmi = 12;
                // Same shape with a base of 12: strength 3 gives 12 + 2 = 14 > 6, so bmi 18.
                bmi = mageBaseBmi + strength / 3 * 2 > 6 ? mageBaseBmi + 6 : mageBaseBmi + strength;
                weight = (int)(height * height * bmi / 703.0f);
                break;
            case "Boss":
                // Bosses and critters ignore the strength-based height and use values fixed per
                // ID; an ID outside the listed cases keeps the computed height and a weight of 0.
                switch (ID)
                {
                    case 27:
                        height = 100;
                        weight = 520;
                        break;
                    case 28:
                        height = 90;
                        weight = 250;
                        break;
                    case 29:
                        height = 71;
                        weight = 185;
                        break;
                }
                break;
            case "Critter":
                switch (ID)
                {
                    case 30:
                        // Random.Range with int bounds excludes the upper bound, so height is 20
                        // to 26 inches and weight 1.5 times that, truncated: 24 gives 36. These
                        // sizes are rerolled on every call, so a critter's shown size can change
                        // between inspections.
                        height = 20 + UnityEngine.Random.Range(0, 7);
                        weight = (int)(height * 1.5f);
                        break;
                    case 31:
                        height = 20 + UnityEngine.Random.Range(0, 7);
                        weight = (int)(height * 1.5f);
                        break;
                    case 32:
                        // Height 65 to 74; with bmi 20 and height 70 the weight is (int)(4900 * 20
                        // / 703.0f) = 139.
                        height = 65 + UnityEngine.Random.Range(0, 10);
                        bmi = 20;
                        weight = (int)(height * height * bmi / 703.0f);
                        break;
                    case 33:
                        height = 65 + UnityEngine.Random.Range(0, 10);
                        // With bmi 5 the same height of 70 gives (int)(24500 / 703.0f) = 34.
                        bmi = 5;
                        weight = (int)(height * height * bmi / 703.0f);
                        break;
                }
                break;
        }

        // The layout branch is chosen by ID through getIsCritter and getIsBoss, not by enemyClass;
        // critters and bosses show only level, class, weight, height and a label, while regular
        // enemies also list max HP, MP, SP and attributes.
        if (getIsCritter())
        {
            // Feet are height / 12 and inches height % 12, with the inch part and its quote mark
            // left out on an exact foot: 72 prints 6', 75 prints 6'3".
            title = string.Format("<color=lime>Level {0}</color>" +
            "\n\n" +
            "<color=aqua>{1}</color>" +
            "\n\n\n\n" +
            "Weight:\n<color=\"#FFF154FF\">{2} lbs</color>" +
            "\n\n" +
            "Height:\n<color=\"#FFF154FF\">{3}'{4}</color>"
            + "\n\n"
            , level, enemyClass, weight, height / 12, height % 12 != 0 ? height % 12 + "\"" : string.Empty);

            stats = string.Format("\n");

            name = string.Format("<color=\"#FFF154FF\">\"{0}\"</color>", "Critter");
        }
        else if (getIsBoss())
        {
            title = string.Format("<color=lime>Level {0}</color>" +
            "\n\n" +
            "<color=aqua>{1}</color>" +
            "\n\n\n\n" +
            "Weight:\n<color=\"#FFF154FF\">{2} lbs</color>" +
            "\n\n" +
            "Height:\n<color=\"#FFF154FF\">{3}'{4}</color>"
            + "\n\n"
            , level, enemyClass, weight, height / 12, height % 12 != 0 ? height % 12 + "\"" : string.Empty);

            stats = string.Format("\n");

            name = string.Format("<color=\"#FFF154FF\">\"{0}\"</color>", "BOSS");
        }
        else
        {
            // Regular enemies use a single newline between level and class, where critters and
            // bosses use two.
            title = string.Format("<color=lime>Level {0}</color>" +
            "\n<color=aqua>{1}</color>" +
            "\n\n\n\n" +
            "Weight:\n<color=\"#FFF154FF\">{2} lbs</color>" +
            "\n\n" +
            "Height:\n<color=\"#FFF154FF\">{3}'{4}</color>"
            + "\n\n"
            , level, enemyClass, weight, height / 12, height % 12 != 0 ? height % 12 + "\"" : string.Empty);

            // Shows the maximum pools, not the current values.
            stats = string.Format("<color=red>Health:</color><color=\"#FFF154FF\">{0}</color>" +
                "\n<color=aqua>Mana:</color> <color=\"#FFF154FF\">{1}</color>" +
                "\n<color=lime>Stamina:</color> <color=\"#FFF154FF\">{2}</color>"
                + "\n\n\n", HP, MP, SP);

            name = string.Format("Str: <color=\"#FFF154FF\">{0}</color>" +
               "\nAgi: <color=\"#FFF154FF\">{1}</color>" +
               "\nInt: <color=\"#FFF154FF\">{2}</color>" +
               "\nLuck: <color=\"#FFF154FF\">{3}</color>", strength, agility, intellect, luck
               );
        }

        // Sections join in title, stats, name order; for critters and bosses the stats section is
        // just a newline.
        return title + stats + name;
    }

    /// <summary>
    /// Assigns the amount of gold maximum that is avaialble to the character.
    /// </summary>
    public void initiateGold()
    {
        // Bosses and critters get fixed purses; any other ID gets 30 + 2 * ID, so ID 10 starts
        // with 50. Calling this again refills the purse, and gold is not written by saveEnemy.
        switch (ID)
        {
            case 27:
                gold = 60;
                break;
            case 28:
                gold = 80;
                break;
            case 29:
                gold = 900;
                break;
            case 30:
                gold = 10;
                break;
            case 31:
                gold = 10;
                break;
            case 32:
                gold = 100;
                break;
            case 33:
                gold = 15;
                break;
            default:
                gold = 30 + 2 * (ID);
                break;
        }
    }

    /// <summary>
    /// Given a value, returns the value if it can be taken, and returns the highest value possible if not.
    /// </summary>
    public int getGold(int val)
    {
        // Takes val when strictly more remains, otherwise empties the purse: with 50 gold,
        // getGold(20) returns 20 and leaves 30, then getGold(40) returns 30 and leaves 0. An exact
        // match goes through the else branch with the same result.
        if (gold > val)
        {
            gold = gold - val;
            return val;
        }
        else
        {
            int temp = gold;
            gold = 0;
            return temp;
        }
    }

    /// <summary>
    /// Writes each persisted field under its key name followed by ID, so every enemy ID owns its
    /// own set of keys and saving one ID overwrites only that ID's entries. Speed and gold are not
    /// written; speed is rebuilt by loadEnemy from agility.
    /// </summary>
    public void saveEnemy()
    {
        PlayerPrefs.SetInt("weapId" + ID, weaponID);
        PlayerPrefs.SetInt("chanceToStun" + ID, chanceToStun);
        PlayerPrefs.SetInt("chanceToMiss" + ID, chanceToMiss);
        PlayerPrefs.SetInt("chanceToEvade" + ID, chanceToEvade);
        PlayerPrefs.SetInt("chanceToCrit" + ID, chanceToCrit);
        PlayerPrefs.SetInt("chanceToLifeSteal" + ID, chanceToLifeSteal);
        PlayerPrefs.SetInt("chanceToBounce" + ID, chanceToBounce);
        PlayerPrefs.SetInt("chanceToBleed" + ID, chanceToBleed);
        PlayerPrefs.SetFloat("enemyHP" + ID, HP);
        PlayerPrefs.SetFloat("enemyMP" + ID, MP);
        PlayerPrefs.SetFloat("enemySP" + ID, SP);
        PlayerPrefs.SetFloat("enemyArm" + ID, armor);
        PlayerPrefs.SetFloat("enemyMagicArm" + ID, magicArmor);
        PlayerPrefs.SetFloat("enemyAtk" + ID, attack);
        PlayerPrefs.SetFloat("enemyCurrentHP" + ID, currentHP);
        PlayerPrefs.SetFloat("enemyCurrentMP" + ID, currentMP);
        PlayerPrefs.SetFloat("enemyCurrentSP" + ID, currentSP);
        PlayerPrefs.SetInt("enemyAbility" + ID, ability);
        PlayerPrefs.SetInt("enemyStrength" + ID, strength);
        PlayerPrefs.SetInt("enemyAgility" + ID, agility);
        PlayerPrefs.SetInt("enemyIntellect" + ID, intellect);
        PlayerPrefs.SetInt("enemyLuck" + ID, luck);
        PlayerPrefs.SetInt("enemyLevel" + ID, level);
        PlayerPrefs.SetInt("enemyIsAlive" + ID, (isAlive ? 1 : 0));
        PlayerPrefs.SetInt("enemyLoaded" + ID, loaded);
        PlayerPrefs.SetString("enemyClass" + ID, enemyClass);

        // Save Actions to PlayerPrefs
        for (int i = 0; i < availableAction.Length; i++)
        {
            // Action and item slots use keys like enemyAction5#3: the key name, the ID, '#', then
            // the slot index. All 31 action slots are written, including the -1 fillers.
            PlayerPrefs.SetInt("enemyAction" + ID + "#" + i, availableAction[i]);
        }

        // Save Items to PlayerPrefs
        for (int i = 0; i < items.Length; i++)
        {
            PlayerPrefs.SetInt("enemyItems" + ID + "#" + i, items[i]);
        }
    }

    /// <summary>
    /// Reads back what saveEnemy wrote for the current ID, so ID must be set first. The weapon and
    /// chance keys fall back to 0 when absent, isAlive falls back to true, and every other field
    /// keeps its current value if its key is missing.
    /// </summary>
    public void loadEnemy()
    {
        weaponID = PlayerPrefs.GetInt("weapId" + ID);
        chanceToStun = PlayerPrefs.GetInt("chanceToStun" + ID);
        chanceToMiss = PlayerPrefs.GetInt("chanceToMiss" + ID);
        chanceToEvade = PlayerPrefs.GetInt("chanceToEvade" + ID);
        chanceToCrit = PlayerPrefs.GetInt("chanceToCrit" + ID);
        chanceToBleed = PlayerPrefs.GetInt("chanceToBleed" + ID);
        chanceToBounce = PlayerPrefs.GetInt("chanceToBounce" + ID);
        chanceToLifeSteal = PlayerPrefs.GetInt("chanceToLifeSteal" + ID);
        HP = PlayerPrefs.GetFloat("enemyHP" + ID, HP);
        MP = PlayerPrefs.GetFloat("enemyMP" + ID, MP);
        SP = PlayerPrefs.GetFloat("enemySP" + ID, SP);
        armor = PlayerPrefs.GetFloat("enemyArm" + ID, armor);
        magicArmor = PlayerPrefs.GetFloat("enemyMagicArm" + ID, magicArmor);
        attack = PlayerPrefs.GetFloat("enemyAtk" + ID, attack);
        currentHP = PlayerPrefs.GetFloat("enemyCurrentHP" + ID, currentHP);
        currentMP = PlayerPrefs.GetFloat("enemyCurrentMP" + ID, currentMP);
        currentSP = PlayerPrefs.GetFloat("enemyCurrentSP" + ID, currentSP);
        ability = PlayerPrefs.GetInt("enemyAbility" + ID, ability);
        strength = PlayerPrefs.GetInt("enemyStrength" + ID, strength);
        agility = PlayerPrefs.GetInt("enemyAgility" + ID, agility);
        intellect = PlayerPrefs.GetInt("enemyIntellect" + ID, intellect);
        luck = PlayerPrefs.GetInt("enemyLuck" + ID, luck);
        level = PlayerPrefs.GetInt("enemyLevel" + ID, level);
        loaded = PlayerPrefs.GetInt("enemyLoaded" + ID, loaded);
        isAlive = PlayerPrefs.GetInt("enemyIsAlive" + ID, 1) == 1 ? true : false;
        enemyClass = PlayerPrefs.GetString("enemyClass" + ID, enemyClass);

        // Load Actions from PlayerPrefs
        for (int i = 0; i < availableAction.Length; i++)
        {
            availableAction[i] = PlayerPrefs.GetInt("enemyAction" + ID + "#" + i, availableAction[i]);
        }

        // Load Items from PlayerPrefs
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = PlayerPrefs.GetInt("enemyItems" + ID + "#" + i, items[i]);
        }

        // Speed is derived rather than stored: agility 12 gives 1.5 + 1.2 = 2.7.
        speed = 1.5f + agility / 10f;
    }

    /// <summary>
    /// Gets all necessary stats for the enemy using a given ID.
    /// </summary>
    public void generateEnemyStats(int enemyId)
    {
        // Save ID
        ID = enemyId;

        // Default actions to -1: To prevent hardcode breaks
        for (int j = 0; j < availableAction.Length; j++)
        {
            // Every slot starts at -1, which the action loop, the stat pass in generateItem and
            // hasResurect all treat as empty; bosses and critters never fill any slot.
            availableAction[j] = -1;
        }

        // Determine Level. Approach monks without OP-ing the game
        level = (int)((enemyId + 1) * 18 / 26.0f);
        // Level scales with ID: the integer product (enemyId + 1) * 18 is divided as a float and
        // truncated, so ID 0 gives 0.69, truncated to 0 and raised here to 1; ID 10 gives 198 / 26
        // = 7.6, so 7; ID 25 gives 18.
        if (level == 0) { level = 1; }
        // Three random attribute points per ID go on top of the class base values, so ID 0 gets
        // none and ID 10 gets 30.
        int stats = enemyId * 3;

        // Initialize values
        int[] statsPercent = new int[1];
        int healthPoints = 0;
        int manaPoints = 0;
        int staminaPoints = 0;

        // Determine basic attribute percentage based off Character Class
        // Every Character has a basic starting attribute percentage. A Warrior has Str.
        switch (UnityEngine.Random.Range(0, 3))
        {
            // Random.Range(0, 3) returns 0, 1 or 2, giving each class equal odds. statsPercent
            // lists attribute indices (0 strength, 1 agility, 2 intellect, 3 luck) with repeats
            // acting as weights: the warrior array sends half of the points to strength, a quarter
            // to agility and an eighth each to intellect and luck.
            case 0:
                enemyClass = "Warrior";
                strength = 5;
                agility = 3;
                intellect = 1;
                luck = 1;
                statsPercent = new int[] { 0, 0, 0, 0, 1, 1, 2, 3 };
                // All three classes read the same per-level values from gameStatus, truncated to
                // int; gameStatus must be assigned before this method runs.
                healthPoints = (int)(gameStatus.perLevelHealth);
                manaPoints = (int)(gameStatus.perLevelMana);
                staminaPoints = (int)(gameStatus.perLevelStamina);
                break;
            case 1:
                enemyClass = "Rogue";
                strength = 2;
                agility = 5;
                intellect = 2;
                luck = 1;
                // Rogue weights: 20% strength, 40% agility, 20% intellect, 20% luck.
                statsPercent = new int[] { 0, 0, 1, 1, 1, 1, 2, 2, 3, 3 };
                healthPoints = (int)(gameStatus.perLevelHealth);
                manaPoints = (int)(gameStatus.perLevelMana);
                staminaPoints = (int)(gameStatus.perLevelStamina);
                break;
            case 2:
                enemyClass = "Mage";
                strength = 1;
                agility = 2;
                intellect = 5;
                luck = 2;
                // Mage weights: 20% strength, 20% agility, 50% intellect, 10% luck.
                statsPercent = new int[] { 0, 0, 1, 1, 2, 2, 2, 2, 2, 3 };
                healthPoints = (int)(gameStatus.perLevelHealth);
                manaPoints = (int)(gameStatus.perLevelMana);
                staminaPoints = (int)(gameStatus.perLevelStamina);
                break;
        }

        // Generate stats
        for (int x = 0; x < stats; x++)
        {
            // Each point picks one uniformly random entry of statsPercent, so the weights give
            // only the expected share; a given roll can differ.
            switch (getRandomValueFromArray(statsPercent))
            {
                case 0:
                    strength = strength + 1;
                    break;
                case 1:
                    agility = agility + 1;
                    break;
                case 2:
                    intellect = intellect + 1;
                    break;
                case 3:
                    luck = luck + 1;
                    break;
            }
        }

        // Calculate Attack
        int attribute = 0;
        // The attack attribute is the class's main stat; the default arm covers Mage.
        switch (enemyClass)
        {
            case "Warrior":
                attribute = strength;
                break;
            case "Rogue":
                attribute = agility;
                break;
            default:
                attribute = intellect;
                break;
        }

        // Calculate Stats
        HP = gameStatus.baseHealth + (strength * level)
            + (strength * healthPoints);

        // MP and SP scale only with intellect and agility, with no level term, whereas HP adds
        // strength * level on top of strength times the per-level health.
        MP = gameStatus.baseMana + (intellect * manaPoints);

        SP = gameStatus.baseStamina + (agility * staminaPoints);

        attack = gameStatus.baseAttack + (attribute
            * gameStatus.perLevelAttack);

        armor = gameStatus.baseArmor + (agility * gameStatus.perLevelArmor);

        // Magic armor starts equal to intellect; generateItem later adds each item's bounce value
        // to it.
        magicArmor = intellect; // Default

        // Determine Ability Max level based on ability
        int abilityModifier = (int)(gameStatus.baseAbility + intellect + gameStatus.perLevelAbility);

        // IDs 0 to 2 get ability 0 and so only the four base action slots. Above that,
        // abilityModifier maps to a level: over 24 gives 5, 19 to 24 gives 4, 10 to 18 gives 3, 4
        // to 9 gives 2, and anything lower gives 1, so a modifier of 15 gives 3.
        if (ID > 2)
        {
            if (abilityModifier > 24)
            {
                ability = 5;
            }
            else if (abilityModifier > 18)
            {
                ability = 4;
            }
            else if (abilityModifier > 9)
            {
                ability = 3;
            }
            else if (abilityModifier > 3)
            {
                ability = 2;
            }
            else
            {
                ability = 1;
            }
        }
        else
        {
            ability = 0;
        }

        // Set CurrentHP = MaxHP
        currentHP = HP;
        currentMP = MP;
        currentSP = SP;

        // Forcing override of bosses
        if (ID > 29)
        {
            // Critters discard all rolled chances and attributes; IDs 30 to 33 then get a fixed
            // level, HP, attack and armor, while a higher ID keeps the rolled HP, attack and armor
            // with zeroed attributes.
            chanceToLifeSteal = chanceToBleed = chanceToStun = chanceToMiss = chanceToEvade = chanceToCrit = chanceToBounce = 0;
            
            enemyClass = "Critter";
            ability = strength = agility = intellect = luck = 0;

            switch (ID - 30)
            {
                case 0:
                    level = 1;
                    // The chained assignment sets max and current HP together; currentMP and
                    // currentSP keep the values copied from the rolled MP and SP.
                    currentHP = HP = 30;
                    attack = 5;
                    armor = 0;
                    break;
                case 1:
                    {
                        level = 5;
                        currentHP = HP = 50;
                        attack = 6;
                        armor = 3;
                        chanceToBleed = 15;
                        chanceToEvade = 25;
                        break;
                    }
                case 2:
                    level = 10;
                    currentHP = HP = 200;
                    chanceToLifeSteal = 20;
                    armor = 10;
                    attack = 20;
                    break;
                case 3:
                    level = 15;
                    currentHP = HP = 150;
                    chanceToEvade = 30;
                    chanceToBounce = 10;
                    armor = 14;
                    attack = 15;
                    break;
            }
        }
        else if (ID > 26)
        {
            // Bosses keep the rolled MP, SP and magic armor, and only the fields listed in each
            // case are replaced; like critters they get no actions.
            enemyClass = "Boss";
            chanceToLifeSteal = chanceToBleed = chanceToStun = chanceToMiss = chanceToEvade = chanceToCrit = chanceToBounce = 0;

            switch (ID - 27)
            {
                case 0:
                    ability = 0;
                    strength = 10;
                    agility = 0;
                    intellect = 20;
                    luck = 0;
                    level = 10;
                    currentHP = HP = 400;
                    chanceToStun = 15;
                    armor = 14;
                    attack = 30;
                    break;
                case 1:
                    {
                        ability = 0;
                        strength = 10;
                        agility = 0;
                        intellect = 25;
                        luck = 0;
                        level = 16;
                        currentHP = HP = 400;
                        chanceToBounce = 8;
                        chanceToStun = 10;
                        armor = 18;
                        attack = 25;
                        break;
                    }
                case 2:
                    ability = 0;
                    strength = 30;
                    agility = 30; 
                    intellect = 30;
                    luck = 0;
                    level = 20;
                    currentHP = HP = 600;
                    chanceToBleed = 25;
                    chanceToStun = 15;
                    armor = 30;
                    attack = 40;
                    break;
            }
        }
        else
        {
            // Generate AI type and reject all undesired actions.
            for (int j = 0; j < 4 + ability; j++)
            {
                // Only regular enemies, ID 26 and below, get actions: slots 0 to 3 are base
                // actions and slots from 4 on, one per ability level, are random. With ability 3,
                // slots 0 to 6 are filled and 7 to 30 stay -1.
                if (j < 4)
                {
                    if (j == 2)
                    {
                        // Slot 2 is class-specific: action 30 for Mage, 29 for Rogue and 2 for
                        // Warrior; the other base slots hold the action whose ID equals the slot
                        // index.
                        switch (enemyClass)
                        {
                            case "Mage":
                                availableAction[j] = 30;
                                break;
                            case "Rogue":
                                availableAction[j] = 29;
                                break;
                            default:
                                availableAction[j] = j;
                                break;
                        }
                    }
                    else
                    {
                        availableAction[j] = j;
                    }
                }
                else
                {
                    // Each extra slot asks gameStatus for a random action of a freshly rolled
                    // preferred type, passing the array as filled so far.
                    availableAction[j] = gameStatus.fetchRandomActionByType(generateAbilityType(), availableAction);
                }
            }
        }
    }

    /// <summary>
    /// Weights the class attribute: strength in full, agility at 0.9, intellect at 0.8, and 0 for
    /// Boss, Critter or any other class; intellect 20 on a Mage gives 16.
    /// </summary>
    private float getMainAttribute()
    {
        switch (enemyClass)
        {
            case "Warrior":
                return strength;
            case "Rogue":
                return agility * 0.9f;
            case "Mage":
                return intellect * 0.8f;
        }

        return 0;
    }

    /// <summary>
    /// Decided by ID alone: 27, 28 or 29.
    /// </summary>
    public bool getIsBoss()
    {
        if (this.ID > 26 && this.ID < 30)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// ID 30 and above, with no upper limit.
    /// </summary>
    public bool getIsCritter()
    {
        if (this.ID > 29)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Restores all three pools to their maxima and revives without touching PlayerPrefs, so the
    /// reset is replaced on the next loadEnemy unless saveEnemy runs in between.
    /// </summary>
    public void refresh()
    {
        currentHP = HP;
        currentMP = MP;
        currentSP = SP;
        isAlive = true;
    }

    /// <summary>
    /// Generates the item for the character based upon the ID and the level.
    /// The character will have random item depending on the ID of the enemy to allow for progression of increasing itemID.
    /// Most items are included in the random generator. If an item wasn't selected, it may be available in later generations.
    /// </summary>
    public void generateItem(int enemyId, ItemDatabase database)
    {
        // Bosses and critters keep their fixed stats and get no equipment, display update or save
        // from this method; the database reference is stored only past this check.
        if (ID > 26)
        {
            return;
        }

        this.database = database;

        // Rolling and stat bonuses run only on the first call; later calls still rebuild the
        // equipment sprite list from the saved items.
        if (loaded == 0)
        {
            int levelType = 0;

            // Level bands: 1 to 4 give 0, 5 to 8 give 1, 9 to 16 give 2, 17 and up give 3; level 7
            // uses band 1.
            if (level > 16)
            {
                levelType = 3;
            }
            else if (level > 8)
            {
                levelType = 2;
            }
            else if (level > 4)
            {
                levelType = 1;
            }
            else
            {
                levelType = 0;
            }

            // Defaults for a class not matched below: three zeros each, so item 0 would be picked
            // for every slot.
            int[] weapons = new int[3];
            int[] helmetIds = new int[3];
            int[] shieldIds = new int[3];
            int[] armorIds = new int[3];

            switch (enemyClass)
            {
                case "Warrior":
                    switch (levelType)
                    {
                        case 0:
                            weapons = new int[] { 41, 47 };
                            // In each pool, -1 means an empty slot and repeated IDs raise an
                            // item's odds: this helmet pool gives no helmet 1 time in 4, item 20
                            // twice in 4 and item 21 once in 4.
                            helmetIds = new int[] { -1, 20, 20, 21 };
                            shieldIds = new int[] { -1, -1, 70 };
                            armorIds = new int[] { -1, -1, 122, 112, 113 };
                            break;
                        case 1:
                            weapons = new int[] { 47, 48, 52, 56 };
                            helmetIds = new int[] { 20, 21, 21, 22 };
                            shieldIds = new int[] { -1, 70, 71 };
                            armorIds = new int[] { -1, 115, 123, 117 };
                            break;
                        case 2:
                            weapons = new int[] { 49, 50, 54, 58 };
                            helmetIds = new int[] { 22, 24, 24, 25, 25, 26 };
                            shieldIds = new int[] { -1, 72, 73 };
                            armorIds = new int[] { -1, 117, 114, 116 };
                            break;
                        case 3:
                            weapons = new int[] { 50, 51, 54, 55, 58, 59 };
                            helmetIds = new int[] { 26, 27, 28 };
                            shieldIds = new int[] { -1, 74, 75 };
                            armorIds = new int[] { -1, 116, 118, 119 };
                            break;
                    }
                    break;
                case "Rogue":
                    switch (levelType)
                    {
                        case 0:
                            weapons = new int[] { 40, 40, 40, 42 };
                            helmetIds = new int[] { -1, 20 };
                            shieldIds = new int[] { -1 };
                            armorIds = new int[] { -1, 122 };
                            break;
                        case 1:
                            weapons = new int[] { 40, 42, 42, 42, 43, 43, 43, 44 };
                            helmetIds = new int[] { 20, 21 };
                            shieldIds = new int[] { -1 };
                            armorIds = new int[] { -1, 122, 122, 112, 112, 117 };
                            break;
                        case 2:
                            weapons = new int[] { 43, 43, 44, 44, 44, 44, 45, 46 };
                            helmetIds = new int[] { -1, 33, 32, 30 };
                            shieldIds = new int[] { -1 };
                            armorIds = new int[] { 117, 120 };
                            break;
                        case 3:
                            weapons = new int[] { 44, 45, 45, 46, 46 };
                            helmetIds = new int[] { 30, 31, -1 };
                            shieldIds = new int[] { -1 };
                            armorIds = new int[] { 120, 121 };
                            break;
                    }
                    break;
                case "Mage":
                    switch (levelType)
                    {
                        case 0:
                            weapons = new int[] { -1, 60, 61 };
                            helmetIds = new int[] { -1, 20 };
                            shieldIds = new int[] { -1 };
                            armorIds = new int[] { -1, 112, 124 };
                            break;
                        case 1:
                            weapons = new int[] { 61, 62 };
                            helmetIds = new int[] { -1, -1, 20, 21 };
                            shieldIds = new int[] { -1 };
                            armorIds = new int[] { -1, 124, 125 };
                            break;
                        case 2:
                            weapons = new int[] { 62, 63 };
                            helmetIds = new int[] { 20, 21, 35, 32 };
                            shieldIds = new int[] { -1 };
                            armorIds = new int[] { 124, 125, 126 };
                            break;
                        case 3:
                            weapons = new int[] { 64, 63 };
                            helmetIds = new int[] { 35, 37, 32 };
                            shieldIds = new int[] { -1 };
                            armorIds = new int[] { 125, 126, 127 };
                            break;
                    }
                    break;
            }

            // The slots end up ordered weapon, helmet, shield, armor, and the loop below relies on
            // index 0 for the weapon and index 1 for hidesHair.
            items[0] = getRandomValueFromArray(weapons);
            items[1] = getRandomValueFromArray(helmetIds);
            items[2] = getRandomValueFromArray(shieldIds);
            items[3] = getRandomValueFromArray(armorIds);

            // All chances are cleared, then bleed, bounce, evade, stun and crit are set to luck,
            // leaving lifesteal and miss at 0; luck 6 gives 6 in each of the five. Item and action
            // bonuses are added on top afterwards.
            chanceToLifeSteal = chanceToBleed = chanceToStun = chanceToMiss = chanceToEvade = chanceToCrit = chanceToBounce = 0;

            chanceToBleed = chanceToBounce = chanceToEvade = chanceToStun = chanceToCrit = luck;
        }

        // The display is fetched by the enemyId argument rather than the ID field.
        SavedCharacterDisplay savedCharacter = gameStatus.getSavedCharacter(enemyId);

        bool hidesHair = false;
        int[] equipment = new int[4];

        for (int i = 0; i < 4; i++)
        {
            // Negative item IDs mark empty slots and get sprite -1; filled slots are looked up in
            // the database, with the helmet slot deciding hidesHair.
            if (items[i] >= 0)
            {
                if (i == 1)
                {
                    hidesHair = database.FetchItemByID(items[i]).hidesHair;
                }

                Item item = database.FetchItemByID(items[i]);

                if (i == 0)
                {
                    this.weaponID = items[i];
                }

                equipment[i] = item.spriteID;

                if (loaded == 0)
                {
                    // Item bonuses are added only on first generation, because the saved stats
                    // already include them; adding them again after a reload would stack.
                    updateStats(item);
                }
            }
            else
            {
                equipment[i] = -1;
            }
        }

        // Update Stats Based Off of Actions
        if (loaded == 0)
        {
            // Each filled action slot also adds its action stats, on the first run only for the
            // same reason.
            for (int i = 0; i < availableAction.Length; i++)
            {
                if (availableAction[i] != -1)
                {
                    updateStats(gameStatus.getAction(availableAction[i]).getActionStats());
                }
            }
        }

        if (loaded == 0)
        {
            // Setting loaded before saveEnemy persists the flag, so later loads skip regeneration;
            // the equipment is pushed to the display only here, on first generation.
            loaded = 1;
            savedCharacter.updateEquipment(equipment, hidesHair);
            saveEnemy();
        }
    }

    /// <summary>
    /// Adds all the necessary stats to the character that was generated. Items being the input in this case.
    /// </summary>
    private void updateStats(Item item)
    {
        // A null item adds nothing; otherwise each item field is added to a stat.
        if (item == null)
        {
            return;
        }

        this.HP = this.HP + item.hp;
        this.MP = this.MP + item.mp;
        this.SP = this.SP + item.sp;
        this.attack = this.attack + item.dmg;
        this.armor = this.armor + item.def;
        this.ability = this.ability + item.ability;
        this.strength = this.strength + item.strength;
        this.intellect = this.intellect + item.intellect;
        this.agility = this.agility + item.agility;
        this.luck = this.luck + item.luck;
        this.chanceToStun = this.chanceToStun + item.stun;
        this.chanceToEvade = this.chanceToEvade + item.evade;
        this.chanceToCrit = this.chanceToCrit + item.critical;
        // accuracy is added to chanceToMiss, and two lines down bounce is added to magicArmor;
        // chanceToBounce is left unchanged by items.
        this.chanceToMiss = this.chanceToMiss + item.accuracy;
        this.chanceToBleed = this.chanceToBleed + item.bleed;
        this.magicArmor = this.magicArmor + item.bounce;
       this.chanceToLifeSteal = this.chanceToLifeSteal + item.lifesteal;
    }

    /// <summary>
    /// Adds all the necessary stats to the character that was generated. Action Stats being the input in this case.
    /// </summary>
    private void updateStats(ItemStats item)
    {
        // Action stats use the same mapping as items, with crit and miss in place of critical and
        // accuracy, and bounce again going to magicArmor.
        if (item == null)
        {
            return;
        }

        this.HP = this.HP + item.hp;
        this.MP = this.MP + item.mp;
        this.SP = this.SP + item.sp;
        this.attack = this.attack + item.dmg;
        this.armor = this.armor + item.def;
        this.ability = this.ability + item.ability;
        this.strength = this.strength + item.strength;
        this.intellect = this.intellect + item.intellect;
        this.agility = this.agility + item.agility;
        this.luck = this.luck + item.luck;
        this.chanceToStun = this.chanceToStun + item.stun;
        this.chanceToEvade = this.chanceToEvade + item.evade;
        this.chanceToCrit = this.chanceToCrit + item.crit;
        this.chanceToMiss = this.chanceToMiss + item.miss;
        this.chanceToBleed = this.chanceToBleed + item.bleed;
        this.magicArmor = this.magicArmor + item.bounce;
        this.chanceToLifeSteal = this.chanceToLifeSteal + item.lifesteal;
    }

    /// <summary>
    /// Gets the Type of ability the enemy will preferentially select.
    /// <para>0 = Combat, 1 = Utility, 2 = Specialization</para>
    /// </summary>
    public int generateAbilityType()
    {
        // Range(1, 101) yields 1 to 100, so each threshold is a percentage: a Warrior gets 2 on 90
        // to 100 (11%), 0 on 60 to 89 (30%) and 1 otherwise (59%).
        int percent = UnityEngine.Random.Range(1, 101);

        switch (this.enemyClass)
        {
            case "Warrior":
                if (percent > 89)
                {
                    return 2;
                }
                else if (percent > 59)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            case "Rogue":
                // Rogue: 2 on 80 to 100 (21%), 1 on 60 to 79 (20%), 0 otherwise (59%).
                if (percent > 79)
                {
                    return 2;
                }
                else if (percent > 59)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            case "Mage":
                // Mage: 0 on 90 to 100 (11%), 1 on 70 to 89 (20%), 2 otherwise (69%).
                if (percent > 89)
                {
                    return 0;
                }
                else if (percent > 69)
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
        }
        // Boss, Critter or any other class gets 1, after the roll has still been drawn.
        return 1;
    }

    public int getRandomValueFromArray(int[] array)
    {
        // The int overload of Random.Range excludes its upper bound, so the index is 0 to Length -
        // 1 and every entry has equal odds; the array must not be empty.
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    /// <summary>
    /// Simulates the passage of time for sleep at the end of the battle per faction.
    /// </summary>
    public void sleep(float ratio)
    {
        // Health regained is the sleep action's damage value, looked up by name through
        // gameStatus.
        Action action = this.gameStatus.getAction(this.gameStatus.getActionId("sleep"));

        // Mana regen is a tenth of max MP plus a fifth of intellect, truncated: MP 80 and
        // intellect 10 give 8 + 2 = 10, so ratio 0.5 restores 5.
        float manaRegen = (int)(MP / 10 + intellect / 5f);

        float hpRegen = action.getDamage();

        updateHealth((int)(hpRegen * ratio));

        updateMana((int)(manaRegen * ratio));

        // Stamina restores ratio times max SP without truncation; all three gains are capped at
        // the maxima by the update methods.
        updateStamina(SP * ratio);
    }

    /// <summary>
    /// Current HP is updated based on an input damage.
    /// </summary>
    public bool updateHealth(int dmg)
    {
        // Positive values heal and negative values damage.
        currentHP = currentHP + dmg;

        // The death test truncates first, so any currentHP below 1, such as 0.4, counts as dead
        // and is set to 0; a heal that lifts HP to 1 or more sets isAlive back to true.
        if (((int)currentHP <= 0))
        {
            isAlive = false;
            currentHP = 0;
        }
        else
        {
            isAlive = true;
        }

        float floatValue = dmg;
        float overheal = 0;

        // Healing past the maximum is capped and the excess removed from the shown amount: at 90
        // of 100, a heal of 25 reaches 115, overheal is 15 and the text reads +10.
        if (currentHP > HP)
        {
            overheal = currentHP - HP;
            currentHP = HP;
            floatValue = floatValue - overheal;
        }

        // Only net gains float as lime text over the opponent returned by gameStatus.getOpp;
        // damage shows nothing here.
        if (floatValue > 0)
        {
            string text = "+" + (int)floatValue;
            this.gameStatus.getOpp().floatText(text, "lime", 1.4f);
        }

        gameStatus.updateBarHP(1);

        // The result is the alive state after the change, so callers can detect a killing blow.
        return isAlive;
    }

    /// <summary>
    /// Determines if the character has enough mana for a spell.
    /// </summary>
    public bool checkForMana(float manaCost)
    {
        // Affordable when the cost does not exceed current MP; an exact match returns true.
        if (currentMP - manaCost < 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Determines if the character has enough stamina for a spell.
    /// </summary>
    public bool checkForStamina(float staminaCost)
    {
        if (currentSP - staminaCost < 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Current MP is updated based on input.
    /// </summary>
    public bool updateMana(float manaCost)
    {
        // A change that would drop MP below zero is rejected with false and leaves MP unchanged;
        // any other change, restores included, returns true.
        if (currentMP + manaCost < 0)
        {
            return false;
        }

        currentMP = currentMP + manaCost;

        float floatValue = manaCost;
        float overheal = 0;

        // Restores are capped at max MP, and the floating text shows only the net gain, in its own
        // color distinct from health.
        if (currentMP > MP)
        {
            overheal = currentMP - MP;
            currentMP = MP;
            floatValue = floatValue - overheal;
        }

        if (floatValue > 0)
        {
            string text = "+" + (int)floatValue;
            this.gameStatus.getOpp().floatText(text, "#00A5FFFF", 1f);
        }

        gameStatus.updateBarMP(1);

        return true;
    }

    /// <summary>
    /// Current SP is updated based on input.
    /// </summary>
    public bool updateStamina(float staminaCost)
    {
        // Same rule as updateMana: a change that would go below zero returns false and does
        // nothing.
        if (currentSP + staminaCost < 0)
        {
            return false;
        }

        currentSP = currentSP + staminaCost;

        float floatValue = staminaCost;
        float overheal = 0;

        // Capped at max SP; unlike health and mana, stamina changes show no floating text.
        if (currentSP > SP)
        {
            overheal = currentSP - SP;
            currentSP = SP;
            floatValue = floatValue - overheal;
        }

        this.gameStatus.updateBarSP(1);
        return true;
    }

    /// <summary>
    /// Mandatory. Assigns game status if this was not done with an initiator.
    /// </summary>
    public void setGameStatus(GameStatus gameStatus)
    {
        // Stores gameStatus and fetches the display for the current ID, taking the enemy's name
        // from it; ID must be set before this call for the right display to be found.
        this.gameStatus = gameStatus;
        this.savedCharater = gameStatus.getSavedCharacter(this.ID);
        this.enemyName = savedCharater.characterName;
    }

    /// <summary>
    /// Gets the savedCharacter to display on the battle screen to represent the enemy.
    /// </summary>
    public SavedCharacterDisplay getSavedCharacter()
    {
        return this.savedCharater;
    }

    public void kill()
    {
        // Regular classes count one kill; a boss also records its boss index (ID 27 gives 0, 28
        // gives 1, 29 gives 2) with the class from gameStatus before counting the kill. Critter
        // matches no case and records no trophy.
        switch (this.enemyClass)
        {
            case "Warrior":
            case "Rogue":
            case "Mage":
                Trophy.killEnemy();
                break;
            case "Boss":
                switch (this.ID)
                {
                    case (27):
                        Trophy.killBoss(0, this.gameStatus.getClass());
                        break;
                    case (28):
                        Trophy.killBoss(1, this.gameStatus.getClass());
                        break;
                    case (29):
                        Trophy.killBoss(2, this.gameStatus.getClass());
                        break;
                }
                Trophy.killEnemy();
                break;
        }
        // Marks both the display and this object dead; nothing is saved here.
        this.savedCharater.alive = false;
        this.isAlive = false;
    }

    public void unlock()
    {
        // Clears the locked flag on this enemy's display object.
        this.savedCharater.locked = false;
    }

    /// <summary>
    /// As with the HP ratio, a zero maximum gives a non-finite result.
    /// </summary>
    public float getMPRatio()
    {
        return currentMP / MP;
    }

    public float getHPRatio()
    {
        return currentHP / HP;
    }

    public int getExperience()
    {
        // The multiplier uses the luck from gameStatus, not this enemy's luck field, over a random
        // divisor of 20 to 25: luck 10 with divisor 20 gives 1.5.
        float luckMultiplier = 1f + (float)this.gameStatus.getLuck() / (float)(20 + UnityEngine.Random.Range(0, 6));

        int baseXp;

        switch (ID)
        {
            case 27:
                baseXp = 150;
                break;
            case 28:
                baseXp = 250;
                break;
            case 29:
                baseXp = 350;
                break;
            case 30:
                baseXp = 10;
                break;
            case 31:
                baseXp = 20;
                break;
            case 32:
                baseXp = 30;
                break;
            case 33:
                baseXp = 50;
                break;
            default:
                // Regular enemies scale with level: level 7 gives 30 + 49 = 79, and with
                // multiplier 1.5 the result is (int)118.5 = 118.
                baseXp = 30 + (level * 7);
                break;
        }
        return (int)(baseXp * luckMultiplier);
    }
}
