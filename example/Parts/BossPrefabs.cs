// The three bosses (the last in two forms) and the four night critters, with the clips their moves trigger, and the
// boss dialog screen of the BattleScene.
using System.Collections.Generic;
using UnityEngine;

public static class BossPrefabs
{
    public static GameObject Boss1, Boss2, Boss3, Boss3A;
    // In the order GameStatus.createBoss indexes critterPrefab: rat (30), undead warrior (32), bat (31), ghost (33).
    public static GameObject[] Critters;

    public static void Build()
    {
        // A fighter that walks up ends in its strike: hit, critical hit (Boss has no other blow) or miss, then back.
        AnimationClip[] melee = { Clip("Hit_0", 0.6f, "hitOpponent", 0.3f, "moveBack", 0.5f),
            Clip("Hit_1", 0.6f, "hitOpponent", 0.3f, "moveBack", 0.5f), Clip("miss", 0.5f, "moveBack", 0.4f) };
        Boss1 = Fighter("Boss1", melee, Clip("smash", 1f, "smashGround", 0.4f, "finishAction", 0.8f));
        Boss2 = Fighter("Boss2", null, Clip("shoot", 1f, "castDarkMissile", 0.3f, "finishAction", 0.8f),
            Clip("Cast", 1f, "boss2SelfCast", 0.3f, "finishAction", 0.8f),
            Clip("ultimate", 1.5f, "pull", 0.2f, "throwUp", 0.5f, "throwDown", 0.8f, "throwBack", 1.1f, "finishAction", 1.4f));
        Boss3A = Fighter("Boss3A", null, Clip("Transform", 1.2f, "bossTransform", 1f));
        // The transformed boss enters with its own clip, after which its dialog comes.
        Boss3 = Fighter("Boss3", null, Clip("appear", 0.5f, "showNextDialog", 0.4f), Clip("Hit_0", 1f, "castSlash", 0.4f, "finishAction", 0.9f),
            Clip("Cast", 1f, "castDarkMissile", 0.4f, "finishAction", 0.9f), Clip("ultimate", 1.2f, "smashGround", 0.5f, "finishAction", 1f));
        Boss3.AddComponent<DefaultState>().clip = "appear";
        Critters = new[] { Fighter("Rat", melee), Fighter("UndeadWarrior", melee), Fighter("Bat", melee), Fighter("Ghost", melee) };
    }

    // A fighter: Boss and Animator on the object (Boss.initiate takes a sprite from each child), its clips and its death.
    static GameObject Fighter(string name, AnimationClip[] melee, params AnimationClip[] own)
    {
        GameObject go = Prefabs.Make(name, typeof(Boss), typeof(Animator));
        Host.Make("Body", go.transform, typeof(SpriteRenderer));
        List<AnimationClip> clips = new List<AnimationClip>(own) { Clip("kill", 0.6f, "die", 0.5f) };
        if (melee != null) clips.AddRange(melee);
        go.GetComponent<Animator>().runtimeAnimatorController = BattlePrefabs.Controller(clips.ToArray());
        return go;
    }

    static AnimationClip Clip(string name, float length, params object[] events) { return BattlePrefabs.Clip(name, length, events); }

    // The dialog a boss opens (GameStatus.setUpDialog, MenuManager.showDialogScreen): the speaker's portrait and line;
    // "Proceed" closes it and lets the fight go on (GameStatus.unPauseDialog), or after the last boss finishes the game.
    public static BossScreen Screen(Transform canvas, GameStatus gameStatus)
    {
        GameObject go = Host.Make("BossScreen", canvas, typeof(BossScreen), typeof(Menu), typeof(Overlay));
        BossScreen screen = go.GetComponent<BossScreen>();
        screen.boss1 = Host.Make("Boss1", go.transform);
        screen.boss2 = Host.Make("Boss2", go.transform);
        screen.boss3a = Host.Make("Boss3A", go.transform);
        screen.boss3b = Host.Make("Boss3B", go.transform);
        screen.boss4 = Host.Make("Emperor", go.transform);
        screen.dialogText = Host.Label("DialogText", go.transform);
        Host.Button("Proceed", go.transform, () => { go.SetActive(false); gameStatus.unPauseDialog(); });
        screen.menuManager = canvas.GetComponent<MenuManager>();
        screen.menuManager.dialogMenu = go.GetComponent<Menu>();
        gameStatus.bossScreen = screen;
        go.SetActive(false);
        return screen;
    }
}
