// The bosses and the night critters (issue 7, jobs 7 and 8), played through the host's scenes as a player plays them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
    // A warrior made and brought to the Palace; the game left and taken up again with the progress the keys save.
    static void Continue(params (string key, object value)[] progress)
    {
        // EnterPalace starts fresh and deletes every saved key, so the progress must be laid on
        // after it; Resume writes the keys and then continues from the title.
        Game.EnterPalace();
        Game.Resume(progress);
        Game.Tap("Skip");
        Host.Run(1);
    }

    // What the screen showed during the last fight.
    static readonly HashSet<string> seen = new HashSet<string>();

    // The fight goes on until done: the gladiator answers each dialog, attacks while attack is wished and stamina lasts,
    // else rests.
    static void Fight(System.Func<GameStatus, bool> done, bool attack)
    {
        seen.Clear();
        // 2000 rounds of at most 0.25 s bound a fight to about 500 s of game time; past that the
        // test fails with the screen instead of hanging.
        for (int i = 0; i < 2000; i++)
        {
            GameStatus gs = Game.Find<GameStatus>();
            // Texts are gathered before done is asked, so a line shown only briefly, such as
            // "SMASH!", still counts when done looks in seen.
            seen.UnionWith(Host.Texts());
            if (done(gs)) return;
            // Tapping Proceed runs no time, so the loop looks again at once for the next dialog or
            // the gladiator's turn.
            if (Host.Tap("Proceed")) continue;
            if (gs.getPlayer().currentState == Player.State.thinking && Host.FindButton("Rest") != null)
            {
                // Attack is tried only when wished and with at least 5 stamina; otherwise, or if
                // Attack can't be tapped, Rest is tapped. With attack false the gladiator only
                // rests, leaving the boss every turn to show his moves.
                if (!(attack && gs.currentStamina >= 5 && Host.Tap("Attack"))) Game.Tap("Rest");
                continue;
            }
            Host.Run(0.25f);
        }
        Assert.Fail("the fight did not come to it:\n" + Host.Screen());
    }

    // The boss's turn comes and he speaks one of the lines.
    static bool Says(params string[] lines)
    {
        // Up to 40 steps of 0.25 s, about 10 s of game time, for any one of the lines to appear.
        for (int i = 0; i < 40 && !System.Array.Exists(lines, Game.Shows); i++) Host.Run(0.25f);
        return System.Array.Exists(lines, Game.Shows);
    }

    [Fact]
    public void TheFirstTwoBossesTalkAndFightWithTheirOwnMoves()
    {
        // Crixus, opened by beating chapter I: he talks, then charges and smashes the ground (a critical blow).
        Continue(("locked28", 0), ("str", 60), ("level", 20));
        Game.Tap("Arena", "Chapter1", "Boss");
        Assert.True(Says("Puny little thing, prepare to die!", "After hundreds of battles, this is what I must fight!"));
        GameStatus gs = Game.Find<GameStatus>();
        Assert.Equal("Boss1", gs.getOpp().spriteTransform.name);
        // Done only on the gladiator's turn, so the boss's whole turn, the critical included, has
        // been played out.
        Fight(g => g.getPlayer().isTurn() && seen.Contains("SMASH!") && seen.Any(t => t.Contains("CRITICAL")), false);

        // Orcus, in chapter II: he pulls the gladiator over and throws him about, shoots his dark missile or heals.
        Continue(("unlockedChap1", 1), ("locked29", 0), ("enemyIsAlive27", 0), ("str", 60), ("level", 20));
        Game.Tap("Arena", "Chapter2", "Boss");
        Assert.True(Says("Mere mortal, prepare to shuffle off this mortal coil!"));
        gs = Game.Find<GameStatus>();
        // Back to the gladiator's turn with health below full: the boss has acted at least once.
        Fight(g => g.getPlayer().isTurn() && g.currentHealth < g.health, false);
        Assert.True(seen.Contains("Come here!") || seen.Contains("Catch!"), string.Join("\n", seen));
        Assert.Equal("Boss2", gs.getOpp().spriteTransform.name);
    }

    [Fact]
    public void TheLastBossTransformsAndBeatingHimFinishesTheGame()
    {
        Continue(("unlockedChap1", 1), ("unlockedChap2", 1), ("locked30", 0), ("str", 200), ("level", 30));
        Game.Tap("Arena", "Chapter3", "Boss");
        Assert.True(Says("Another one... Very well, let it be done."));
        GameStatus gs = Game.Find<GameStatus>();
        Assert.Equal("Boss3A", gs.getOpp().spriteTransform.name);

        // He charges, transforms (291) and talks again; then he fights with his own moves.
        Fight(g => Game.Shows("PREPARE TO DIE GLADIATOR!"), false);
        Assert.Equal("Boss3", gs.getOpp().spriteTransform.name);
        Assert.Equal(gs.health, gs.currentHealth);
        Fight(g => g.getPlayer().isTurn() && g.currentHealth < g.health, false);

        // Beaten, he leaves the last word; then the game is finished, with its trophies.
        Fight(g => Game.Shows("It looks like you made it."), true);
        Game.Tap("Proceed");
        Assert.NotNull(Host.FindButton("NewGame"));
        Assert.True(gs.gameIsFinished);
        Assert.True(GameStatus.isTrophyUnlocked("finish_game") && GameStatus.isTrophyUnlocked("finish_game_warrior"));
    }

    [Fact]
    public void ANightCritterFightsWithItsOwnMovesAndBringsItsLoot()
    {
        Continue();
        Game.Tap("Gladiator", "Sleep");
        Host.Run(3);
        GameStatus gs = Game.Find<GameStatus>();
        Assert.Equal("BattleScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Enemy critter = gs.currentEnemy;
        Assert.InRange(critter.ID, 30, 32);
        // IDs 30 to 32 index the names in order: ID 31 gives "Bat".
        Assert.Equal(new[] { "Rat", "Bat", "UndeadWarrior" }[critter.ID - 30], gs.getOpp().spriteTransform.name);

        // It bites (or strikes) with its attack, not a token blow.
        Fight(g => g.getPlayer().isTurn() && g.currentHealth < g.health, false);
        // More than 1 health lost in one turn.
        Assert.True(gs.health - gs.currentHealth > 1);

        Fight(g => Game.Shows("Defeated " + critter.enemyName), true);
        Assert.NotNull(Host.FindButton(new[] { "Rat Tail", "Bat Wing", "Skeleton Bone" }[critter.ID - 30]));
    }
}
