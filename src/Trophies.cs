/*
 * Keeps the game's achievement records and the player statistics that decide when they unlock,
 * storing both in PlayerPrefs. Each Trophy is built from one JSON entry and takes the next value
 * of a shared counter as its slot in three static arrays: unlocked flags, just-unlocked flags and
 * unlock dates. Those arrays are sized from the counter, so every Trophy must be constructed
 * before initiateTrophies runs, and only then may load, unlock or save touch its slot. The static
 * stat methods raise counters and ask GameStatus to unlock trophies by their string key once a
 * threshold is passed.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Text;
public class Trophy  {
    //script for debug and manage of achievements/trophies
    
    private int listIndex;
    /// <summary>
    /// Read when each Trophy is constructed and used to size the arrays, so it must equal the
    /// number of trophies built when initiateTrophies is called.
    /// </summary>
    private static int count = 0; // global counter of the trophies created, used as list index

    private static int gamesPlayed, gamesWon, gladiatorsDefeated;
    private static float timePlayed;

    private static bool playWarrior, playRogue, playMage;
    private static bool[] bossKilled = new bool[3];

    public static bool[] trophiesUnlocked;
    public static bool[] justUnlocked;
    public static string[] dateUnlocked;
    private int id;
    private string trophyName, name, trophyDescription, dateAchieved;
    private JsonData trophy;

    private bool unlocked;

    private int spriteId;
    private bool toAnimate = true;

    /// <summary>
    /// The LitJson explicit int casts throw if "id" or "spriteID" is not numeric, and a missing key
    /// fails before the counter advances.
    /// </summary>
    public Trophy(JsonData trophy)
    {// load trophies from trophy json file as part of its attributes
        this.trophy = trophy;
        id = (int)trophy["id"];
        spriteId = (int)trophy["spriteID"];

        name = trophy["string"].ToString();
        trophyName = trophy["name"].ToString();
        trophyDescription = trophy["description"].ToString();
        listIndex = count;
        count++;
    }
    public string getTrophyName()
    {
        return trophyName;
    }
    /// <summary>
    /// Returns false without changes on a second call, so the date and animation flag stay those of
    /// the first unlock.
    /// </summary>
    public bool unlock()
    {//unlocking the trophies
        if (unlocked)
        { 
            return false;
        }

        unlocked = true;
        dateAchieved = System.DateTime.Now.ToString();
        toAnimate = true;
        // These writes index the static arrays, which must already exist from initiateTrophies, or
        // they throw.
        trophiesUnlocked[listIndex] = true;
        justUnlocked[listIndex] = true;
        dateUnlocked[listIndex] = dateAchieved;
        Debug.Log("Achievement: " + trophyName + "unlocked -" + dateAchieved);
        return true;
    }

    /// <summary>
    /// Replaces the arrays, so any flags set before this call are lost; the stats are zeroed too,
    /// and loadStatics fills them afterwards.
    /// </summary>
    public static void initiateTrophies()
    { //initiate from the count variable called
        trophiesUnlocked = new bool[count];
        justUnlocked = new bool[count];
        dateUnlocked = new string[count];

        gamesPlayed = 0;
        gamesWon = 0;
        gladiatorsDefeated = 0;
        timePlayed = 0;
        playWarrior = false;
        playRogue = false;
        playMage = false;
        bossKilled = new bool[3];
    }
    /// <summary>
    /// Booleans are stored as 1 or 0 ints, and each boss flag gets its own key numbered by index.
    /// </summary>
    public static void saveStatics()
    { //save our static variable for stats
        PlayerPrefs.SetInt("gamesPlayed", gamesPlayed);
        PlayerPrefs.SetInt("gamesWon", gamesWon);
        PlayerPrefs.SetInt("gladiatorsDefeated", gladiatorsDefeated);
        PlayerPrefs.SetFloat("timePlayed", timePlayed);
        PlayerPrefs.SetInt("playWarrior", playWarrior ? 1 : 0);
        PlayerPrefs.SetInt("playRogue", playRogue ? 1 : 0);
        PlayerPrefs.SetInt("playMage", playMage ? 1 : 0);
        for (int i = 0; i < bossKilled.Length; i++)
        {
            PlayerPrefs.SetInt("bossKill-"+i, bossKilled[i] ? 1 : 0);
        }
    }
    /// <summary>
    /// A missing key reads as 0, so a first run loads every count as zero and every flag as false.
    /// </summary>
    public static void loadStatics()
    { // load stats 
        gamesPlayed = PlayerPrefs.GetInt("gamesPlayed", 0);
        gamesWon = PlayerPrefs.GetInt("gamesWon", 0) ;
        gladiatorsDefeated = PlayerPrefs.GetInt("gladiatorsDefeated", 0);
        timePlayed = PlayerPrefs.GetFloat("timePlayed", 0);
        playWarrior = PlayerPrefs.GetInt("playWarrior", 0) == 0 ? false : true;
        playRogue = PlayerPrefs.GetInt("playRogue", 0) == 0 ? false : true;
        playMage = PlayerPrefs.GetInt("playMage", 0) == 0 ? false : true;
        for (int i = 0; i < bossKilled.Length; i++)
        {
            bossKilled[i] = PlayerPrefs.GetInt("bossKill-" + i, 0) == 0 ? false : true;
        }
    }
    /// <summary>
    /// Keys carry the list index, so the order trophies are built in must stay the same between
    /// save and load.
    /// </summary>
    public void save()
    {// save achievement 
        PlayerPrefs.SetInt("TrophyUnlocked-" + listIndex, trophiesUnlocked[listIndex] ? 1 : 0);
        PlayerPrefs.SetInt("TrophyJustUnlocked-" + listIndex, justUnlocked[listIndex] ? 1 : 0);
        PlayerPrefs.SetString("TrophyDate-" + listIndex, dateUnlocked[listIndex]);
        // Resets the shared counter, so Trophy objects built after any save get indexes that start
        // at 0 again.
        count = 0;
    }
    public void load()
    {//load in the PlayerPefrs the save for respective trophies
        unlocked = PlayerPrefs.GetInt("TrophyUnlocked-" + listIndex, 0) == 0 ? false : true ;
        toAnimate = PlayerPrefs.GetInt("TrophyJustUnlocked-" + listIndex, 0) == 0 ? false : true;
        // Trophies never saved read as locked, not to animate, with "N/A" as their date.
        dateAchieved = PlayerPrefs.GetString("TrophyDate-" + listIndex, "N/A");
        trophiesUnlocked[listIndex] = unlocked;
        justUnlocked[listIndex] = toAnimate;
        dateUnlocked[listIndex] = dateAchieved;
    }

    public bool isToAnimate()
    {// check if the achievement is one of the achievement being animated
        return toAnimate;
    }
    /// <summary>
    /// Clearing the flag in the shared array as well means the next save stores it as already
    /// shown.
    /// </summary>
    public void animate()
    { // animate once the update function of ManageTrophyController is called
        toAnimate = false;
        justUnlocked[listIndex] = toAnimate;
    }
    public override string ToString()
    { // debugging
        return string.Format("Trophy: {0} is {1} and is {2}", trophyName, unlocked ? "Unlocked" : "LOCKED", toAnimate ? "still to be animated." : "has already been animated");
    }

    public bool getIsUnlocked()
    { // debugging
        return unlocked;
    }
    public string getName()
    {
        return name;
    }
    public string getTitle()
    { // trophiecontroller
        return trophyName;
    }
    public string getDescription()
    { // trophycontroller
        if (unlocked)
        {
            return string.Format("{0}\n\n<color=lime>Achieved: {1}</color>", trophyDescription, dateAchieved);
        }
        return string.Format("<color=grey>{0}</color>", trophyDescription);
    }
    public int getSpriteId()
    { // trophycontroller
        return spriteId;
    }
    public static string getGameStats()
    {
        // The cast binds before the division, so hours use integer division; for 3725.5 seconds
        // this gives 1 hour, 125.5 % 3600 / 60 = 2 minutes and 125.5 % 60 = 5 seconds, printed as
        // " 01:02:05".
        string playTimeString = string.Format(" {0:00}:{1:00}:{2:00}", (int)timePlayed/3600, (int)((timePlayed % 3600)/60), (int)((timePlayed % 3600) % 60));
        return string.Format("Time Played:<color=lime>{0}</color>\n\nGames Played: <color=lime>{1}</color>\n\nGladiators Defeated: <color=lime>{2}</color>", playTimeString, gamesPlayed, gladiatorsDefeated);
    }
    public static void addTimePlayed(float deltaTime) {
        timePlayed += deltaTime;
    }
    /// <summary>
    /// Thresholds are in seconds: over 18000 is five hours, at least 10800 three and at least 3600
    /// one, and every passed threshold is requested again on each call.
    /// </summary>
    public static void checkTimePlayed() {
        if (timePlayed > 18000)
        {
            GameStatus.unlockTrophy("hour_2");
        }
        if (timePlayed >= 10800)
        {
            GameStatus.unlockTrophy("hour_1");
        }
        if (timePlayed >= 3600)
        {
            GameStatus.unlockTrophy("hour_0");
        }
    }
    public static void unlockTrophy(string trophyName) {
        GameStatus.unlockTrophy(trophyName);
    }
    /// <summary>
    /// The count is raised before the checks, so the tenth game gives 10 and requests both
    /// "play_games_1" and "play_games_10".
    /// </summary>
    public static void addGame() {
        checkTimePlayed();
        gamesPlayed++;
        if (gamesPlayed > 0)
        {
            GameStatus.unlockTrophy("play_games_1");
        }
        if (gamesPlayed > 9)
        {
            GameStatus.unlockTrophy("play_games_10");
        }
        if (gamesPlayed > 32)
        {
            GameStatus.unlockTrophy("play_games_33");
        }
        if (gamesPlayed > 99)
        {
            GameStatus.unlockTrophy("play_games_100");
        }
    }
    public static int getGameCount()
    {
        return gamesPlayed;
    }
    /// <summary>
    /// Checks run after the increment, so the 10th kill is the first to unlock "kill_10".
    /// </summary>
    public static void killEnemy()
    {
        gladiatorsDefeated++;
        if (gladiatorsDefeated > 9)
        {
            GameStatus.unlockTrophy("kill_10");
        }
        if (gladiatorsDefeated > 99)
        {
            GameStatus.unlockTrophy("kill_100");
        }
        if (gladiatorsDefeated > 999)
        {
            GameStatus.unlockTrophy("kill_1000");
        }
    }
    /// <summary>
    /// Any name other than "Warrior" or "Mage" counts as the rogue class.
    /// </summary>
    public static void playAs(string className) {
        switch (className)
        {
            case "Warrior":
                playWarrior = true;
                GameStatus.unlockTrophy("play_warrior");
                break;
            case "Mage":
                playMage = true;
                GameStatus.unlockTrophy("play_mage");
                break;
            default:
                playRogue = true;
                GameStatus.unlockTrophy("play_rogue");
                break;
        }
        if (playWarrior && playMage && playRogue)
        {
            GameStatus.unlockTrophy("play_all");
        }
    }

    /// <summary>
    /// The id indexes a three-slot array, so values outside 0 to 2 throw; only id 2 counts a game
    /// and a win.
    /// </summary>
    public static void killBoss(int id, string className)
    {
        bossKilled[id] = true;
        switch (id)
        {
            case 0:

                break;
            case 1:

                break;
            case 2:
                GameStatus.unlockTrophy("finish_game");
                addGame();
                gamesWon++;
                switch (className)
                {
                    case "Warrior":
                        GameStatus.unlockTrophy("finish_game_warrior");
                        break;
                    case "Mage":
                        GameStatus.unlockTrophy("finish_game_mage");
                        break;
                    case "Rogue":
                        GameStatus.unlockTrophy("finish_game_rogue");
                        break;
                }
                break;
        }
        // Runs after every boss kill, so the combined trophy unlocks once all three class finishes
        // are recorded, whichever class finished last.
        if (GameStatus.isTrophyUnlocked("finish_game_warrior") && GameStatus.isTrophyUnlocked("finish_game_mage") && GameStatus.isTrophyUnlocked("finish_game_rogue"))
        {
            GameStatus.unlockTrophy("finish_game_all");
        }
    }

    public static int getGamesWon() {
        return gamesWon;
    }

}
