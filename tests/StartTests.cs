// Issue 4: start the game, create a character, begin the journey, continue a game.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test except the last starts a fresh game, taps buttons by name and then reads the
/// GameStatus of the active scene, so every test starts from the untouched character creator.
/// </summary>
public class StartTests
{
    /// <summary>
    /// Taps Start so that the Gladiators scene loads, then returns that scene's GameStatus, which
    /// the tests read and change in place.
    /// </summary>
    static GameStatus EnterGladiators()
    {
        Game.StartNew();
        Game.Tap("Start");
        return Game.Find<GameStatus>();
    }

    // HP, mana, stamina, attack, armour, ability, the four attributes, points left (colour tags dropped).
    static string Figures(GameStatus gs)
    {
        // The order here fixes the order of the expected strings; for Warrior, "86 23 29 10-15 0 1
        // 5 3 1 1 3" reads HP 86, mana 23, stamina 29, attack 10-15, armour 0, ability 1, Str 5,
        // Agi 3, Int 1, Luck 1 and 3 points left.
        Text[] t = { gs.txtHP, gs.txtMana, gs.txtStamina, gs.txtAttack, gs.txtArmor, gs.txtAbility, gs.txtStr, gs.txtAgi, gs.txtInt, gs.txtLuck, gs.txtPointsToAllocate };
        // Removes rich-text tags, such as the colour tag checked later on the strength text, so
        // that only the plain values are compared.
        return Regex.Replace(string.Join(" ", t.Select(x => x.text)), "<[^>]*>", "");
    }

    static string Look(GameStatus gs, int part)
    {
        // The part number is a child index of the character builder; sprite name plus RGB gives
        // each part a fingerprint, so a change of either shape or tint counts.
        Image i = gs.characterBuilderPlayer.transform.GetChild(part).GetComponent<Image>();
        return i.sprite.name + i.color.r + i.color.g + i.color.b;
    }

    [Fact]
    public void StartingLoadsGladiatorsWithTheDataAndTheOpponents()
    {
        Game.StartNew();
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        GameStatus gs = EnterGladiators();
        Assert.Equal("Gladiators", SceneManager.GetActiveScene().name);
        Assert.Equal("attack_normal", gs.getActionByID(0).getName());
        // Splitting on the id key gives one more piece than there are keys, hence minus one; the
        // list must hold one action per id in the JSON.
        Assert.Equal(File.ReadAllText(Application.dataPath + "/StreamingAssets/Actions.json").Split("\"id\"").Length - 1, gs.getActionList().Count);
        Assert.Equal(33, GameStatus.trophyList.Count);
        Assert.Equal(34, gs.getEnemyList().Count(e => e != null));
        string[] names = Enumerable.Range(0, 34).Select(i => gs.getSavedCharacter(i).characterName).ToArray();
        // The first 27 slots must all hold distinct real names, with "N/A" and empty names
        // excluded; slots 27 to 33 are checked by name.
        Assert.Equal(27, names.Take(27).Distinct().Count(n => n != "N/A" && n.Length > 0));
        Assert.Equal("Crixus the Barbarian King", names[27]);
        Assert.Equal("Spooky Ghost", names[33]);
    }

    [Fact]
    public void EachClassSetsItsFiguresAndEachLookButtonChangesItsPart()
    {
        GameStatus gs = EnterGladiators();
        foreach (string[] c in new[] { new[] { "Warrior", "86 23 29 10-15 0 1 5 3 1 1 3" },
            new[] { "Rogue", "68 26 35 9-14 1 1 2 5 2 1 3" }, new[] { "Mage", "62 35 26 9-14 0 2 1 2 5 2 3" } })
        {
            Game.Tap(c[0]);
            Assert.Equal(c[0], gs.txtClassName.text);
            Assert.Equal(c[1], Figures(gs));
        }
        // Each pair is a button and the child index it must change; BodyPrev comes last to show
        // that stepping back also changes the body.
        foreach ((string button, int part) in new[] { ("BodyNext", 0), ("BeardNext", 5), ("HairNext", 3), ("HairColorNext", 2), ("BodyPrev", 0) })
        {
            string before = Look(gs, part);
            Game.Tap(button);
            Assert.NotEqual(before, Look(gs, part));
        }
        int[] looks = { 0, 1, 2, 3, 5 };
        string look = string.Concat(looks.Select(i => Look(gs, i)));
        Game.Tap("Random");
        Assert.NotEqual(look, string.Concat(looks.Select(i => Look(gs, i))));
    }

    [Fact]
    public void PointsRaiseTheFiguresUntilNoneAreLeftThenResetOrApply()
    {
        GameStatus gs = EnterGladiators();
        // Spends Warrior's 3 points: Str 5 to 6 lifts HP 86 to 92 and attack 15 to 16, Agi 3 to 4
        // lifts stamina 29 to 32, and Int 1 to 2 lifts mana 23 to 26.
        Game.Tap("Warrior", "AddStrength", "AddAgility", "AddIntellect");
        Assert.Equal("92 26 32 10-16 0 1 6 4 2 1 0", Figures(gs));
        Assert.Contains("#00A5FF", gs.txtStr.text);
        // With no points left, AddLuck must change nothing.
        Game.Tap("AddLuck");
        Assert.Equal("92 26 32 10-16 0 1 6 4 2 1 0", Figures(gs));
        Game.Tap("Reset");
        Assert.Equal("86 23 29 10-15 0 1 5 3 1 1 3", Figures(gs));
        Assert.DoesNotContain("Apply", Host.Buttons());
        // Luck goes from 1 to 4 and no other figure moves; Apply then hides the allocation buttons
        // and shows Begin.
        Game.Tap("AddLuck", "AddLuck", "AddLuck", "Apply");
        Assert.Equal("86 23 29 10-15 0 1 5 3 1 4 0", Figures(gs));
        Assert.Contains("Begin", Host.Buttons());
        Assert.Empty(Host.Buttons().Intersect(new[] { "AddStrength", "AddLuck", "Reset", "Apply" }));
    }

    [Fact]
    public void BeginningGivesTheGoldAndTheLoadScreenTakesTheSavedGladiatorToThePalace()
    {
        GameStatus gs = EnterGladiators();
        Game.Tap("Rogue", "HairNext", "AddLuck", "AddLuck", "AddStrength", "Apply");
        int hair = gs.getPlayerSavedCharacter().hairID;
        Host.FindButton("Begin").onClick.Invoke();
        // The expected gold is 300 plus 50 for each of the Rogue's 3 luck points (1 plus two
        // taps), so 450.
        Assert.Equal(300 + 3 * 50, gs.getGold());
        // The two waits stop midway, while the load screen is open and showing a quote, before the
        // Palace loads.
        Host.Run(0.2f);
        Assert.True(gs.LoadScreen.isOpen);
        Assert.Contains("\"", gs.LoadScreen.GetComponent<LoadScreen>().quoteText.text);
        Assert.DoesNotContain("Rogue", Host.Buttons());
        Host.Run(0.1f);
        Assert.Equal("Palace", SceneManager.GetActiveScene().name);
        GameStatus palace = Game.Find<GameStatus>();
        // Rogue's Str 2 rises to 3 and Luck 1 to 3; gold and hair must survive the scene change.
        Assert.Equal(new object[] { "Rogue", 1, 3, 5, 2, 3, 450, hair }, new object[] { palace.getClass(), palace.getLevel(), palace.getStrength(),
            palace.getAgility(), palace.getIntellect(), palace.getLuck(), palace.getGold(), palace.getPlayerSavedCharacter().hairID });
    }

    [Fact]
    public void ChoosingAClassAgainStartsTheGladiatorOver()
    {
        GameStatus gs = EnterGladiators();
        // Choosing Mage after Apply must restore Mage's base figures with 3 points and hide Begin
        // again.
        Game.Tap("Warrior", "AddStrength", "AddStrength", "AddStrength", "Apply", "Mage");
        Assert.Equal("62 35 26 9-14 0 2 1 2 5 2 3", Figures(gs));
        Assert.DoesNotContain("Begin", Host.Buttons());
        Assert.Contains("AddStrength", Host.Buttons());
    }

    [Fact]
    public void ANewStartOffersTheWayBackIntoTheGameUnderWay()
    {
        // Deleting the temp file leaves an unused path, so the first run starts with no saved
        // preferences.
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        string first = Game.RunHost(prefs, "Start\nWarrior\nAddStrength\nAddStrength\nAddStrength\nApply\nBegin\n");
        Assert.Contains("== Palace ==", first);
        Assert.DoesNotContain("Continue", first);
        string[] second = Game.RunHost(prefs, "Start\nContinue\n").Split("== ");
        Assert.Contains(", Continue", second[2]);
        Assert.StartsWith("Palace ==", second[3]);
        // Warrior HP 86 plus 6 for each of 3 strength points gives 104.
        Assert.Contains("104/104", second[3]);
        File.Delete(prefs);
    }
}
