// The arena (issue 7, jobs 1–6 and 9), played through the host's scenes as a player plays it.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its own fight through Arena and drives it only by tapping named buttons and
/// running host frames, then reads the results back from GameStatus, the Enemy and the texts on
/// screen.
/// </summary>
public class BattleTests
{
    // A new game: a gladiator of the class with its three points on the attribute, through the Palace into the first
    // fight of chapter I. Before the fight, prepare may act in the Palace (learn, buy, starve).
    static GameStatus Arena(string cls = "Warrior", string points = "AddStrength", System.Action<GameStatus> prepare = null)
    {
        // The prepare callback runs here, still in the Palace, so whatever it learns, buys or sets
        // is in place when the battle scene is built.
        GameStatus palace = Game.EnterPalace(cls, points);
        prepare?.Invoke(palace);
        // The three taps are made in order, each on the menu the previous one opened, and one
        // second of frames then lets the battle scene load.
        Game.Tap("Arena", "Chapter1", "Opponent1");
        Host.Run(1);
        // The GameStatus is looked up again after the load rather than reusing the Palace one,
        // because the battle scene has its own.
        return Game.Find<GameStatus>();
    }

    // What a master teaches: the action learned into the next free slot (the scripts keep no teacher; a saved game may hold it).
    static void Learn(GameStatus gs, int slot, int actionId)
    {
        // The slot is set up with the action id first and then learned into that same slot, so the
        // action button panel can list it in the fight.
        SavedAction action = gs.getSavedActionList()[slot];
        action.initiate(slot, 0, actionId);
        action.learnAction(slot);
    }

    // The frames run until it is the gladiator's move again.
    static void Turn(GameStatus gs)
    {
        // At most 400 frames of a quarter second, 100 seconds of game time, are run; if the turn
        // still hasn't come back, Host.Screen() becomes the failure message.
        for (int i = 0; i < 400 && !gs.getPlayer().isTurn(); i++) Host.Run(0.25f);
        Assert.True(gs.getPlayer().isTurn(), Host.Screen());
    }

    static void Attack(GameStatus gs, int seed)
    {
        // Seeding just before the tap makes the attack's random rolls repeatable, so each test can
        // pick a seed whose roll gives the outcome it asserts.
        Random.InitState(seed);
        Game.Tap("Attack");
        Turn(gs);
    }

    // The fight is fought with Attack, and Rest when the stamina can't pay it, until the Victory menu shows.
    static void Win(GameStatus gs)
    {
        // The loop ends when the Victory menu's Palace button appears; 400 rounds bound it if the
        // fight never ends.
        for (int i = 0; i < 400 && Host.FindButton("Palace") == null; i++)
        {
            // While the opponent acts, only frames run; taps are made only on the gladiator's own
            // turn.
            if (!gs.getPlayer().isTurn()) Host.Run(0.25f);
            else if (gs.currentStamina >= 5) Game.Tap("Attack");
            else
            {
                // An attack costs 5 stamina, so below that the Attack button is no longer tappable
                // and Rest is the only move left.
                Assert.Null(Host.FindButton("Attack")); // greyed out: the stamina can't pay it
                // The greyed-out icon's red channel is 0.4, compared to three decimals.
                Assert.Equal(0.4f, gs.actionButtonPanel.Find("Attack/Icon").GetComponent<Image>().color.r, 3);
                Game.Tap("Rest");
            }
        }
    }

    [Fact]
    public void EnterTheArena()
    {
        // Learning into slot 4 adds a fifth button after the four actions every new Warrior starts
        // with.
        GameStatus gs = Arena(prepare: g => Learn(g, 4, 25));
        Enemy enemy = gs.currentEnemy;
        Assert.Equal("BattleScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Arena1"));
        Assert.Equal(gs.getSavedCharacter(0).characterName, gs.enemyName.text);
        Assert.Equal("Lv:1", gs.opponentLevelText.text);
        Assert.Equal("23/23", gs.txtMana.text);
        // The opponent starts at full health and stamina, so both sides of each "current/max" text
        // are the same truncated value.
        Assert.Equal((int)enemy.HP + "/" + (int)enemy.HP, gs.opponentTxtHP.text);
        Assert.Equal((int)enemy.SP + "/" + (int)enemy.SP, gs.opponentTxtStamina.text);
        Assert.True(Game.Shows("HP:" + (int)gs.currentHealth + " MP:23 SP:29") && Game.Shows("HP:" + (int)enemy.HP + " MP:"));
        Assert.Equal(new[] { "Attack", "Block", "Shout", "Rest", "Toughness" }, gs.actionButtonPanel.Cast<Transform>().Select(t => t.name));
        Assert.Null(Host.FindButton("Toughness")); // passive
        Transform body = gs.characterBuilderPlayer.transform;
        Assert.Equal(gs.getPlayerSavedCharacter().getSprite(0), body.GetChild(0).GetComponent<SpriteRenderer>().sprite);
        // The body's scale grows by a quarter per 30 strength: with 8 in the strength's place, as
        // for the opponent below, 1 + 8/30 × 0.25 ≈ 1.067.
        Assert.Equal(1 + 8 / 30f * 0.25f, body.GetChild(0).localScale.x, 3);
        Assert.Equal(1 + enemy.strength / 30f * 0.25f, gs.characterBuilderOpponent.transform.GetChild(0).localScale.x, 3);
        Assert.True(gs.getPlayer().isTurn());
    }

    [Fact]
    public void TakeYourTurn()
    {
        GameStatus gs = Arena();
        Enemy enemy = gs.currentEnemy;
        float hp = enemy.currentHP, armor = enemy.armor;
        Attack(gs, 1);
        // Damage lies between two thirds of the attack (truncated) and the full attack, less
        // armor: attack 12 and armor 2 give 8 − 2 = 6 up to 12 − 2 = 10.
        Assert.InRange(hp - enemy.currentHP, (int)(gs.attack * 2 / 3f) - armor, (int)gs.attack - armor);
        // After the blow the gladiator stands back at x = −1.
        Assert.Equal(-1f, gs.Player.transform.position.x, 3);
        Assert.Equal(gs.stamina - 5, gs.currentStamina);

        Game.Tap("Rest");
        // Resting refills the stamina to its maximum and ends the turn.
        Assert.Equal(gs.stamina, gs.currentStamina);
        Assert.True(Game.Shows("You <color=\"#FFF154FF\">rest</color>."));
        Assert.False(gs.getPlayer().turn);
        Assert.Null(Host.FindButton("Attack"));
        float stamina = gs.currentStamina;
        // PadAttack is tapped out of turn to show that the stamina does not change; the same tap
        // on the gladiator's turn costs 5.
        Game.Tap("PadAttack"); // PlayerController refuses out of turn
        Assert.Equal(stamina, gs.currentStamina);
        Turn(gs);
        Game.Tap("PadAttack");
        Assert.Equal(stamina - 5, gs.currentStamina);
    }

    [Fact]
    public void AttacksMissAreEvadedOrStrikeCritically()
    {
        GameStatus gs = Arena();
        Enemy enemy = gs.currentEnemy;
        float hp = enemy.currentHP;
        gs.chanceToMiss = 5; // a short sword's: without a weapon the gladiator never misses
        // Seeds 62, 49 and 63 are each chosen for the outcome asserted after them: a miss, an
        // evasion, then a critical strike.
        Attack(gs, 62);
        Assert.Equal(hp, enemy.currentHP);
        Assert.Contains("You miss!", gs.historyText.text.text);
        Attack(gs, 49);
        Assert.Equal(hp, enemy.currentHP);
        Assert.Contains("evades your attack", gs.historyText.text.text);
        Attack(gs, 63);
        Assert.Contains("You deal a critical strike!", gs.historyText.text.text);
        // A critical strike doubles both bounds before armor is taken off: attack 12 and armor 2
        // give 2 × 8 − 2 = 14 up to 2 × 12 − 2 = 22.
        Assert.InRange(hp - enemy.currentHP, 2 * (int)(gs.attack * 2 / 3f) - enemy.armor, 2 * (int)gs.attack - enemy.armor);
    }

    [Fact]
    public void BlockHalvesTheNextHitAndShoutCanKnockBack()
    {
        GameStatus gs = Arena();
        Player opponent = gs.getOpp();
        Random.InitState(3);
        Game.Tap("Shout");
        // The shout shows "!" in the gladiator's speech bubble.
        Assert.Equal("!", opponent.transform.Find("PlayerCanvas/TextBubble/Bubble/Speech").GetComponent<Text>().text);
        Turn(gs);

        Game.Tap("Block");
        Assert.True(gs.getPlayer().hasEffect("block"));
        float health = gs.currentHealth;
        // Damage is applied directly, so no random roll is involved; under block 20 costs exactly
        // 10 health.
        gs.getPlayer().applyDamage(20, "white", "hit", 2);
        Assert.Equal(health - 10, gs.currentHealth);
    }

    [Fact]
    public void SpellsPayFlyActOnTheCasterOrCharge()
    {
        GameStatus gs = Arena("Mage", "AddIntellect", g => { Learn(g, 4, 4); Learn(g, 5, 7); });
        // The two learned actions fill the fifth and sixth buttons, after the Mage's four starting
        // actions.
        Assert.Equal(new[] { "Attack", "Block", "Charge", "Rest", "Fireball", "ThunderBall" }, gs.actionButtonPanel.Cast<Transform>().Select(t => t.name));
        Enemy enemy = gs.currentEnemy;
        float mana = gs.currentMana, hp = enemy.currentHP;
        Random.InitState(1);
        Game.Tap("Fireball");
        Turn(gs);
        // Fireball costs 8 mana, leaves its burning effect on the opponent and stays unavailable
        // on the next turn.
        Assert.Equal(mana - 8, gs.currentMana);
        Assert.True(enemy.currentHP < hp);
        Assert.True(gs.getOpp().hasEffect("fireball"));
        Assert.Null(Host.FindButton("Fireball"));

        float stamina = gs.currentStamina;
        Game.Tap("Charge");
        Turn(gs);
        // Charge costs 12 stamina and fills the mana back up to its maximum.
        Assert.Equal(stamina - 12, gs.currentStamina);
        Assert.Equal(gs.mana, gs.currentMana);

        Game.Tap("ThunderBall");
        // A spell cast under charge doesn't strike at once: the tap sets the charge effect and
        // hands the turn over.
        Assert.True(gs.getPlayer().hasEffect("charge"));
        Assert.False(gs.getPlayer().turn);
        hp = enemy.currentHP;
        Turn(gs);
        // The charged hit lands after the opponent's turn; two more seconds let it play out and
        // clear the charge effect.
        Host.Run(2);
        Assert.False(gs.getPlayer().hasEffect("charge"));
        Assert.True(enemy.currentHP < hp);

        gs.currentMana = 0;
        Game.Tap("Fireball");
        // With zero mana a spell isn't cast, and with 2 stamina, below the attack's 5, an attack
        // isn't made; each refusal shows its message.
        Assert.True(Game.Shows("Need Mana!"));
        gs.currentStamina = 2;
        Game.Tap("Attack");
        Assert.True(Game.Shows("Need stamina!"));
    }

    [Fact]
    public void LongPressDescribesAndItemsCanBeThrown()
    {
        // The item put into the inventory in the Palace is the one thrown below from the bag.
        GameStatus gs = Arena(prepare: g => g.inventory.GetComponent<Inventory>().addItemToInventory(80, 1));
        Button attack = Host.FindButton("Attack");
        attack.SendMessage("OnPointerDown", new PointerEventData());
        // Holding the pointer down for 0.3 s opens the description with the action's cost;
        // releasing it and running 0.1 s closes it again.
        Host.Run(0.3f);
        Assert.True(Game.Shows("Attack") && Game.Shows("Stamina: 5"));
        attack.SendMessage("OnPointerUp", new PointerEventData());
        Host.Run(0.1f);
        Assert.False(Game.Shows("Stamina: 5"));

        float stamina = gs.currentStamina, hp = gs.currentEnemy.currentHP;
        Game.Tap("Bag", "Javelin", "Throw");
        Host.Run(1);
        // Throwing costs 5 stamina and damages the opponent.
        Assert.Equal(stamina - 5, gs.currentStamina);
        Assert.True(gs.currentEnemy.currentHP < hp);
    }

    [Fact]
    public void TheOpponentTakesItsTurnAndHandsItBack()
    {
        GameStatus gs = Arena(prepare: g => PlayerPrefs.SetInt("enemyAction0#4", g.getActionId("cure"))); // it knows Cure
        Enemy enemy = gs.currentEnemy;
        string name = enemy.enemyName;
        Game.Tap("Rest");
        // Resting hands the turn to the opponent, which starts in the thinking state.
        Assert.True(gs.getOpp().turn && gs.getOpp().currentState == Player.State.thinking);
        Turn(gs);
        Assert.Contains(name + " <color=\"#FFF154FF\">rests</color>", gs.historyText.text.text);

        enemy.currentSP = 3; // only rest and block are left to it
        Game.Tap("Rest");
        Turn(gs);
        // The newest entry is at the top of the history text, so its first line is the opponent's
        // latest move.
        string last = gs.historyText.text.text.Split('\n')[0];
        Assert.True(last.Contains("rests") || last.Contains("defensive stance"), last);

        // Frozen, it cures itself.
        gs.getOpp().setEffect("frostball", 2);
        // The frostball effect, set by hand, freezes the opponent; its next turn is expected to be
        // spent on Cure.
        Assert.True(gs.getOpp().getIsFrozen());
        Game.Tap("Rest");
        Turn(gs);
        Assert.Contains(name + " casts <color=\"#FFF154FF\">Cure</color>", gs.historyText.text.text);
        Assert.False(gs.getOpp().getIsFrozen());

        // A shout costs the opponent its stamina once.
        enemy.currentSP = enemy.SP;
        gs.getOpp().shout();
        // Exactly one shout's stamina cost is taken from full stamina.
        Assert.Equal(enemy.SP - gs.getAction("shout").getStaminaCost(), enemy.currentSP);
    }

    [Fact]
    public void EffectsTickAndTakeTurnsAway()
    {
        GameStatus gs = Arena("Mage", "AddIntellect", g => { Learn(g, 4, 4); Learn(g, 5, 15); });
        Player opponent = gs.getOpp();
        Enemy enemy = gs.currentEnemy;
        Random.InitState(1);
        Game.Tap("Fireball");
        Turn(gs);
        Sprite burn = gs.getActionSprite("fireball");
        Assert.True(opponent.hasEffect("fireball"));
        Assert.Contains(burn, opponent.effectPanel.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite));
        // Each burn tick does (5 + intellect / 10), cut by magic armor out of 120 and truncated,
        // at least 1: intellect 20 and magic armor 30 give 7 × 0.75 = 5.25, so 5.
        int tick = System.Math.Max(1, (int)((5 + gs.getIntellect() / 10) * (1 - enemy.magicArmor / 120f)));
        for (int turn = 0; turn < 3; turn++)
        {
            float hp = enemy.currentHP;
            Game.Tap("Rest");
            // The tick is taken as soon as the gladiator rests, before the opponent moves; after
            // three ticks the burn and its icon are gone.
            Assert.Equal(hp - tick, enemy.currentHP);
            Turn(gs);
        }
        Assert.False(opponent.hasEffect("fireball"));
        Assert.DoesNotContain(burn, opponent.effectPanel.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite));

        Random.InitState(1);
        Game.Tap("Lullaby");
        Turn(gs);
        // With the opponent asleep it shows "Zzz" on its turn and the gladiator loses no health.
        Assert.True(opponent.getIsAsleep());
        float health = gs.currentHealth;
        Game.Tap("Rest");
        Assert.True(Game.Shows("Zzz"));
        Turn(gs);
        Assert.True(gs.currentHealth >= health);
    }

    [Fact]
    public void AnEffectsParticlesFallBounceOffTheFloorAndDriftOn()
    {
        Arena();
        // A splash whose one particle drifts right as it falls.
        SplashEffect splash = Host.Make("Splash", null, typeof(SplashEffect)).GetComponent<SplashEffect>();
        splash.particleObject = Host.Make("Particle", null, typeof(SpriteRenderer));
        splash.maxParticles = 1;
        splash.timeToLive = 1;
        splash.velocity = new Vector2(1, 0);
        splash.acceleration = new Vector2(0, 40);
        splash.multiDirectionalX = splash.multiDirectionalY = false;
        splash.gameObject.SetActive(true);
        Transform particle = splash.transform.GetChild(0);
        float y = 0;
        // y begins at 0 and then holds the previous frame's height, so the loop stops on the first
        // frame the active particle doesn't go lower, which is the bounce.
        while (!particle.gameObject.activeSelf || particle.position.y < y) // it falls until it meets the floor
        {
            y = particle.position.y;
            Host.Run(Host.Frame);
        }
        float x = particle.position.x;
        Host.Run(5 * Host.Frame);
        // Five frames after the bounce the particle must have moved further right.
        Assert.True(particle.position.x > x, particle.position.x + " after the bounce at " + x);
    }

    [Fact]
    public void HungerMakesTheGladiatorMissMoreAndHurtMore()
    {
        // Hunger set to 120 in the Palace starts the fight with the starving message and the
        // hunger effect.
        GameStatus gs = Arena(prepare: g => g.setHunger(120));
        Assert.Contains("You are starving.", gs.historyText.text.text);
        Assert.True(gs.getPlayer().hasEffect("hunger"));
        float health = gs.currentHealth;
        gs.getPlayer().applyDamage(10, "white", "hit", 2);
        // Hunger adds 40% to the damage taken: 10 damage costs 14 health.
        Assert.Equal(health - 14, gs.currentHealth);
        float hp = gs.currentEnemy.currentHP;
        Attack(gs, 1); // a roll of 11 misses only a hungry gladiator (TakeYourTurn hits with it)
        Assert.Equal(hp, gs.currentEnemy.currentHP);
    }

    [Fact]
    public void WinningPaysUnlocksAndLeadsBackToThePalace()
    {
        GameStatus gs = Arena();
        int gold = gs.getGold();
        Win(gs);
        Assert.True(Game.Shows("Defeated " + gs.getSavedCharacter(0).characterName));
        // The first victory pays 22 gold, raises the level to 2 and unlocks the next opponent.
        Assert.Equal(gold + 22, gs.getGold());
        Assert.Equal(2, gs.getLevel());
        Assert.False(gs.getEnemy(1).getSavedCharacter().locked);
        Assert.True(GameStatus.isTrophyUnlocked("first_blood"));
        ItemData loot = gs.lootShop.GetComponentsInChildren<ItemData>()[0];
        int item = loot.item.ID;
        // The first loot item is taken before leaving, and the Palace inventory is then checked
        // for its id.
        Game.Tap(loot.gameObject.name, "Take");
        Game.Tap("Palace");
        Host.Run(1);
        GameStatus palace = Game.Find<GameStatus>();
        Assert.Equal("Palace", palace.scene);
        Assert.Equal(gold + 22, palace.getGold());
        Assert.Equal(2, palace.getLevel());
        Assert.Contains(palace.inventory.GetComponentsInChildren<ItemData>(true), d => d.item.ID == item);
        // The defeated opponent stays dead back in the Palace.
        Assert.False(palace.getEnemy(0).isAlive);
    }

    [Fact]
    public void LosingShowsWhyAndStartsOver()
    {
        Win(Arena());
        Game.Tap("Palace");
        Host.Run(1);
        // Hunger is set to 190 in the Palace just before the next fight, so the gladiator dies of
        // hunger after two seconds in it.
        Game.Find<GameStatus>().setHunger(190);
        Game.Tap("Skip", "Arena", "Chapter1", "Opponent2");
        Host.Run(2);
        Assert.NotNull(Host.FindButton("Restart"));
        Assert.True(Game.Shows("You died from hunger..."));
        Assert.True(GameStatus.isTrophyUnlocked("first_death"));
        Game.Tap("Restart");
        Host.Run(1);
        // Restarting goes back to the class choice with hunger at 0 and the day count at 1.
        Assert.Equal("Gladiators", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(Host.FindButton("Warrior"));
        Assert.Equal(0, Game.Find<GameStatus>().getHunger());
        Assert.Equal(1, Game.Find<GameStatus>().getDayCount());

        Game.Create(); // what the old game won stays in it: the new one has only its first opponent open and alive
        Game.Tap("Arena", "Chapter1");
        // Locked opponents show "?", and the same eight are locked both in a new game and after
        // resuming.
        Assert.Equal(8, Host.Texts().Count(t => t == "?"));
        Assert.False(Game.Shows("Dead"));
        Game.Resume();
        Game.Tap("Skip", "Arena", "Chapter1");
        Assert.Equal(8, Host.Texts().Count(t => t == "?"));
        Assert.False(Game.Shows("Dead"));
    }

    [Fact]
    public void ResurrectionBringsTheGladiatorBackOnce()
    {
        // At hunger 190 the gladiator dies of hunger, but the learned resurrection action revives
        // it instead of showing Restart.
        GameStatus gs = Arena(prepare: g => { g.setHunger(190); Learn(g, 4, 22); });
        Host.Run(2);
        Assert.Null(Host.FindButton("Restart"));
        Assert.Equal(gs.health, gs.currentHealth);
        Assert.Equal(0, gs.getHunger());
        // The action is used up: its button is gone, health is full and hunger is back to 0.
        Assert.DoesNotContain("Resurrection", gs.actionButtonPanel.Cast<Transform>().Select(t => t.name));
        Assert.True(gs.getPlayer().isTurn());
    }

    [Fact]
    public void RunningAwayFailsOrSucceeds()
    {
        GameStatus gs = Arena();
        // Seed 2 makes the escape fail and costs the turn; seed 1 makes it succeed and returns to
        // the Palace.
        Random.InitState(2);
        Game.Tap("RunAway");
        Assert.Contains("You fail to run away from battle.", gs.historyText.text.text);
        Assert.False(gs.getPlayer().turn);
        Turn(gs);
        float health = gs.currentHealth, mana = gs.currentMana;
        Random.InitState(1);
        Game.Tap("RunAway");
        Assert.StartsWith("<color=\"#FFE945FF\">You run away.", gs.historyText.text.text);
        Host.Run(1);
        GameStatus palace = Game.Find<GameStatus>();
        Assert.Equal("Palace", palace.scene);
        Assert.True(palace.getEnemy(0).isAlive && !palace.getEnemy(0).getSavedCharacter().locked);
        Assert.Equal((health, mana), (palace.currentHealth, palace.currentMana)); // the Palace refills only the stamina
    }

    [Fact]
    public void AMovePlayingOrAMenuCoversTheButtons()
    {
        GameStatus gs = Arena();
        Enemy enemy = gs.currentEnemy;
        float hp = enemy.currentHP;
        Random.InitState(1);
        Game.Tap("Attack");
        // While the blow plays, the tap lands on a cover over the buttons, so Rest is not taken
        // and the turn comes back after it.
        Assert.False(Host.Tap("Rest")); // the blow is playing: the dim block takes the tap
        Host.Run(2);
        Assert.True(enemy.currentHP < hp);
        Assert.DoesNotContain("rest", gs.historyText.text.text);
        Assert.True(gs.getPlayer().isTurn());

        // At 1 HP the seeded attack kills the opponent, and the Victory menu then hides the action
        // buttons.
        enemy.currentHP = 1;
        Random.InitState(1);
        Game.Tap("Attack");
        Host.Run(2);
        Assert.NotNull(Host.FindButton("Palace"));
        Assert.Null(Host.FindButton("Attack"));
    }
}
