// Issue 5: the Palace, the hub between fights.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PalaceTests
{
    /// <summary>
    /// Sends Console.Error into a StringWriter while play runs and puts the old writer back in
    /// finally, so a failing tap still leaves later output on the real stream; returns what was
    /// written.
    /// </summary>
    static string Errors(System.Action play)
    {
        StringWriter log = new StringWriter();
        TextWriter error = System.Console.Error;
        System.Console.SetError(log);
        try { play(); } finally { System.Console.SetError(error); }
        return log.ToString();
    }

    [Fact]
    public void EnteringShowsTheGladiatorTheChaptersAndTheRestfulReturnThenTheCameraVisitsEachPlace()
    {
        // A new warrior with three points on strength has 104 health.
        GameStatus gs = Game.EnterPalace();
        Assert.True(Game.Shows("104/104"));
        SpriteRenderer body = gs.characterBuilderPlayer.transform.GetChild(0).GetComponent<SpriteRenderer>();
        // The Palace figure's body is sprite 0 of the saved look, and the portrait shows the same
        // sprite.
        Assert.Equal(gs.getPlayerSavedCharacter().getSprite(0), body.sprite);
        Assert.Equal(body.sprite, gs.getPlayer().characterPicture.transform.GetChild(0).GetComponent<Image>().sprite);

        // cHP is written through SetFloat, the other values as ints. The first screen shows the
        // saved 20 health; after Skip, recovery has filled it to 104.
        gs = Game.Resume(("cHP", 20f), ("unlockedChap0", 2), ("unlockedChap1", 1), ("hunger", 60), ("isrecovering", 1), ("newLevel", 1));
        Assert.True(Game.Shows("20/104"));
        Game.Tap("Skip");
        Assert.True(Game.Shows("104/104"));
        Assert.Equal(1, gs.getPlayer().effectPanel.childCount);
        Assert.True(Game.Shows("You are hungry."));
        Assert.True(Game.Shows("You have leveled up!"));
        Game.Tap("Arena");
        Assert.True(Game.Shows("Chapter I finished") && Game.Shows("Chapter III locked"));
        Assert.Equal(new[] { "Chapter2", "Back" }, Host.Buttons().Take(2));

        CameraController cam = gs.cameraController;
        Game.Tap("Back");
        // At each place the greeting bubble, where there is one, must show text right after the
        // tap; after two seconds the camera must be within 0.02 of the place; shops are left with
        // Leave, the others with Back.
        foreach ((string place, Transform at, GameObject greeting) in new[] { ("Shop", cam.shopTransform, cam.greetingBubbleShop),
            ("MagicShop", cam.magicTransform, cam.greetingBubbleMagicShop), ("Master", cam.masterTransform, null),
            ("Trainer", cam.trainerTransform, gs.Canvas.Find("TrainerGreeting").gameObject), ("Gladiator", cam.playerTransform, null) })
        {
            Game.Tap(place);
            Assert.True(greeting == null || greeting.activeSelf && greeting.GetComponent<TextBubble>().greetText.text.Length > 0, place);
            Host.Run(2f);
            Assert.True(Vector2.Distance(cam.transform.position, at.position) < 0.02f, place);
            Game.Tap(place.Contains("Shop") ? "Leave" : "Back");
        }
        // After the last Back the camera goes back to the gladiator.
        Host.Run(2f);
        Assert.True(Vector2.Distance(cam.transform.position, cam.playerTransform.position) < 0.02f);
    }

    [Fact]
    public void AChapterListsItsOpponentsAndStartingAFightPassesADayAndLoadsTheArena()
    {
        Game.EnterPalace();
        // Enemy 0 is saved as dead and enemy 2 as unlocked.
        GameStatus gs = Game.Resume(("enemyIsAlive0", 0), ("locked2", 0));
        Game.Tap("Skip", "Arena", "Chapter1");
        Assert.True(Game.Shows("Chapter I") && Game.Shows("Dead") && Game.Shows("- I -"));
        Assert.Equal(7, Host.Texts().Count(t => t == "?"));
        Assert.True(Game.Shows(gs.getSavedCharacter(1).characterName));
        // Tapping Opponent3 starts nothing: the day stays 1 and the scene the Palace.
        Game.Tap("Opponent3");
        Assert.Equal(1, gs.getDayCount());
        Assert.Equal("Palace", SceneManager.GetActiveScene().name);

        // Opponent2's listener is called directly; it passes a day, shows enemy 1 and, after half
        // a second, loads the arena with opId 1 saved, so Opponent2 stands for enemy 1.
        Host.FindButton("Opponent2").onClick.Invoke();
        Assert.Equal(2, gs.getDayCount());
        Assert.True(Game.Shows(gs.getEnemy(1).ToString()));
        Host.Run(0.5f);
        Assert.Equal("BattleScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("opId"));
    }

    [Fact]
    public void SleepingBringsTheNightThenACritterAttacksAndTheDayCountGrows()
    {
        GameStatus gs = Game.EnterPalace();
        Game.Tap("Gladiator", "Sleep");
        Assert.True(Game.Shows("The night is dark with many terrors."));
        Assert.Equal("moon", gs.cameraController.sunSprite.sprite.name);
        Assert.Equal(new Color32(0, 40, 73, 255), (Color32)gs.cameraController.GetComponent<Camera>().backgroundColor);
        Host.Run(3f);
        Assert.Equal("BattleScene", SceneManager.GetActiveScene().name);
        // After three seconds a fight starts against an opponent with id 30 to 33, and hunger 15
        // is saved.
        Assert.InRange(PlayerPrefs.GetInt("opId"), 30, 33);
        Assert.Equal(15, PlayerPrefs.GetInt("hunger"));
        Game.Resume();
        Game.Tap("Skip");
        // The day added by the night shows after a restart.
        Assert.True(Game.Shows("Day 2"));
    }

    [Fact]
    public void TheStatusAndStatsPagesShowTheGladiatorAndTheGold()
    {
        GameStatus gs = Game.EnterPalace();
        Game.Tap("Gladiator", "Status");
        StatusUpdater status = Game.Find<StatusUpdater>();
        // Health, mana and stamina of a new warrior read 104, 23 and 29; gold reads 350.
        Assert.Equal(new[] { "104/104", "23/23", "29/29" }, new[] { status.hpText.text, status.mpText.text, status.spText.text });
        Assert.Equal(gs.getExpRatio(), status.expBar.fillAmount);
        Assert.True(Game.Shows("Gold: 350"));
        Assert.Equal("350", Game.Find<Gold>().transform.GetChild(0).GetComponent<Text>().text);
        Game.Tap("Back", "Stats");
        StatsUpdater stats = Game.Find<StatsUpdater>();
        Assert.Equal("Warrior", stats.mainAttributeImage.sprite.name);
        Assert.Equal(new Color(1, 0.3f, 0.3f), stats.attributeBackgroundImage[0].color);
        Assert.True(Game.Shows("Level 1") && Game.Shows("12-18"));
    }

    [Fact]
    public void PointsOfANewLevelAreSpentInThePalace()
    {
        Game.EnterPalace();
        GameStatus gs = Game.Resume(("pts", 2));
        Assert.True(Game.Shows("Points to spend!"));
        // With two points to spend, strength 8 and luck 1 become 9 and 2 before Apply.
        Game.Tap("Skip", "Gladiator", "Stats", "AddStrength", "AddLuck");
        Assert.Equal(new[] { 9, 2 }, new[] { gs.getStrength(), gs.getLuck() });
        Game.Tap("Apply");
        // Apply spends them: the banner and the add buttons go.
        Assert.False(Game.Shows("Points to spend!"));
        Assert.DoesNotContain("AddStrength", Host.Buttons());
        // Array elements are evaluated left to right, so Resume runs first and getLuck and GetInt
        // read the restarted game: the stats and pts 0 came from the save.
        Assert.Equal(new[] { 9, 2, 0 }, new[] { Game.Resume().getStrength(), Game.Find<GameStatus>().getLuck(), PlayerPrefs.GetInt("pts") });
    }

    [Fact]
    public void TrophiesShowUnlockedOrLockedANewOneOnceAndTheirDescriptions()
    {
        Game.EnterPalace();
        // The just-unlocked flag shows the First Blood banner once; after three seconds it's gone
        // and a restart doesn't show it again.
        Game.Resume(("TrophyUnlocked-0", 1), ("TrophyJustUnlocked-0", 1));
        Assert.True(Game.Shows("First Blood"));
        Host.Run(3f);
        Assert.False(Game.Shows("First Blood"));
        GameStatus gs = Game.Resume();
        Assert.False(Game.Shows("First Blood"));
        Game.Tap("Skip", "Trophies");
        TrophyPanel panel = Game.Find<TrophyPanel>();
        // Child 0 shows the unlocked trophy's sprite, child 1 the empty sprite of a locked one.
        Assert.Equal(gs.getTrophySprites()[0], panel.transform.GetChild(0).GetComponent<Image>().sprite);
        Assert.Equal(panel.emptyTrophy, panel.transform.GetChild(1).GetComponent<Image>().sprite);
        Assert.True(Game.Shows("Games Played: <color=lime>0</color>"));
        Game.Tap("Trophy1");
        Assert.True(Game.Shows("Win your first fight in the arena.") && Game.Shows("Achieved"));
        // The description has no Back; Close leaves it, and a locked trophy's text is grey.
        Assert.DoesNotContain("Back", Host.Buttons());
        Game.Tap("Close", "Trophy2");
        Assert.True(Game.Shows("<color=grey>"));
    }

    [Fact]
    public void OptionsSwitchAndTheirChoiceSurvivesANewStart()
    {
        Game.EnterPalace();
        Game.Tap("Options");
        Assert.True(Game.Shows("Sound on") && Game.Shows("Music on") && Game.Shows("Ads on"));
        // Each tap switches its option off, both the static flag and the label.
        Game.Tap("Sound", "Music", "Ads");
        Assert.False(GameStatus.soundOn || GameStatus.musicOn || GameStatus.adsOn);
        Assert.False(Game.Shows("Sound on") || Game.Shows("Music on") || Game.Shows("Ads on"));
        Game.Resume();
        // After a restart sound and ads are still off; music, tapped again, comes on.
        Game.Tap("Skip", "Options", "Music");
        Assert.Equal(new[] { false, true, false }, new[] { GameStatus.soundOn, GameStatus.musicOn, GameStatus.adsOn });
        Assert.True(Game.Shows("Music on") && !Game.Shows("Sound on"));
    }

    [Fact]
    public void TheTutorialAdvancesAndStartsOverAtTheEnd()
    {
        Game.EnterPalace(tutorial: true);
        Assert.True(Game.Shows("Tap the Arena"));
        // Three NextTip taps reach the hunger tip; one more ends the tips with a Help button,
        // which starts them over.
        Game.Tap("NextTip", "NextTip", "NextTip");
        Assert.True(Game.Shows("Eat: hunger grows"));
        Game.Tap("NextTip");
        Assert.Contains("Help", Host.Buttons());
        Assert.False(Game.Shows("Eat: hunger grows"));
        Game.Tap("Help");
        Assert.True(Game.Shows("Tap the Arena"));
    }

    [Fact]
    public void LeavingSavesThePalaceAndBothAReturnAndANewRunShowItUnchanged()
    {
        GameStatus gs = Game.EnterPalace();
        Game.Tap("Gladiator", "Sleep");
        Host.Run(3f);
        gs = Game.Resume();
        Game.Tap("Skip", "Shop");
        // The shop's buttons and the 27 opponents' names, taken now, must be the same after
        // leaving and starting again.
        string shop = string.Join(",", Host.Buttons());
        string[] names = Enumerable.Range(0, 27).Select(i => gs.getSavedCharacter(i).characterName).ToArray();
        Game.Tap("Leave", "Options", "Exit");
        Host.Run(0.5f);
        Assert.Equal("Gladiators", SceneManager.GetActiveScene().name);
        gs = Game.Resume();
        // Day 2, hunger 15, gold 350 and chapter value 1 must all come back from the save.
        Assert.Equal(new object[] { 2, 15, 350, 1 }, new object[] { gs.getDayCount(), gs.getHunger(), gs.getGold(), gs.getChapters()[0] });
        Assert.Equal(names, Enumerable.Range(0, 27).Select(i => gs.getSavedCharacter(i).characterName));
        Game.Tap("Skip", "Shop");
        Assert.Equal(shop, string.Join(",", Host.Buttons()));

        // The temp file is deleted at once, so the first host run starts with no save and writes a
        // new one there.
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        string enter = "Start\nWarrior\nAddStrength\nAddStrength\nAddStrength\nApply\nBegin\nwait 1\nSkip\nClose\nShop\n";
        // Each run is its own process reading taps from standard input and printing screens
        // separated by "== ".
        string[] first = Game.RunHost(prefs, enter + "Leave\nGladiator\nSleep\nwait 2\n").Split("== ");
        string[] second = Game.RunHost(prefs, "Start\nContinue\nwait 1\nSkip\nShop\n").Split("== ");
        File.Delete(prefs);
        // The second run, continuing from the first's save, shows Day 2 in its next-to-last
        // screen, and its last screen from [buttons] on must match the first run's screen at index
        // 12.
        Assert.Contains("Day 2", second[^2]);
        Assert.Equal(first[12].Split("[buttons]")[1], second[^1].Split("[buttons]")[1]);
    }

    [Fact]
    public void PurchasesAreDeclinedAndAdsAreAskedForButNeverReady()
    {
        GameStatus gs = Game.EnterPalace();
        Game.Tap("Options", "Store");
        // The three purchases are declined and restoring fails, each logged to the error stream;
        // the gold stays 350.
        string log = Errors(() => Game.Tap("BuyConsumable", "BuyNonConsumable", "BuySubscription", "RestorePurchases"));
        Assert.Equal(3, log.Split("PaymentDeclined").Length - 1);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", log);
        Assert.Equal(350, gs.getGold());
        Game.Tap("Back", "Back");
        // The first Arena visit asks for no ad.
        Assert.DoesNotContain("Ad is", Errors(() => Game.Tap("Arena")));
        Game.Resume(("gamesPlayed", 4));
        Game.Tap("Skip");
        // With four games played the Arena asks for an ad, which is not ready.
        Assert.Contains("Ad is NOT ready", Errors(() => Game.Tap("Arena")));
        Game.Tap("Back", "Options", "Ads");
        // With ads off, the Arena asks for none.
        Assert.DoesNotContain("ShowAds", Errors(() => Game.Tap("Back", "Arena")));
    }
}
