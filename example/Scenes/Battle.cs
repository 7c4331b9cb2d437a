// The BattleScene: the arena. Built in the order its scripts need: the pool first (Player.Awake takes its floating text
// from it), then the two fighters (their Start finds each other before GameStatus.Start hands the first turn round),
// then GameStatus with the OpponentController, then the canvas: the bars, the action buttons, the inventory, the loot
// and the menus.
using UnityEngine;
using UnityEngine.UI;

public static class BattleSceneBuilder
{
    public static void Build()
    {
        BattlePrefabs.Pooler();
        Transform arena = Host.Root("Arena").transform;
        CharacterBuilder playerBody = Fighter("Player", arena, -1f), opponentBody = Fighter("Opponent", arena, 1f);
        Player player = playerBody.player, opponent = opponentBody.player;

        GameObject status = Host.Root("GameStatus", typeof(GameStatus), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(OpponentController));
        GameStatus gs = status.GetComponent<GameStatus>();
        AudioSource[] audio = status.GetComponents<AudioSource>();
        gs.crowdAudioSource = audio[0];
        gs.gladiatorMusicAudioSource = audio[1];
        gs.bossMusicAudioSource = audio[2];
        gs.scene = "BattleScene";
        gs.Player = player.gameObject;
        gs.Opponent = opponent.gameObject;
        player.gameStatus = opponent.gameStatus = playerBody.gameStatus = opponentBody.gameStatus = gs;
        gs.characterBuilderPlayer = playerBody;
        gs.characterBuilderOpponent = opponentBody;
        gs.ScenePrefab1 = BattlePrefabs.Backgrounds[0];
        gs.ScenePrefab2 = BattlePrefabs.Backgrounds[1];
        gs.ScenePrefab3 = BattlePrefabs.Backgrounds[2];
        gs.bossPrefab1 = BossPrefabs.Boss1;
        gs.bossPrefab2 = BossPrefabs.Boss2;
        gs.bossPrefab3 = BossPrefabs.Boss3;
        gs.bossPrefab3A = BossPrefabs.Boss3A;
        gs.critterPrefab = BossPrefabs.Critters;

        GameObject canvasObject = Host.Root("Canvas", typeof(Canvas), typeof(MenuManager));
        Transform canvas = gs.Canvas = canvasObject.transform;
        MenuManager menus = canvasObject.GetComponent<MenuManager>();
        gs.playerLevelText = Host.Label("PlayerLevel", canvas);
        gs.barHP = Bar("PlayerHPBar", canvas);
        gs.txtHP = Host.Label("PlayerHP", canvas);
        gs.barMP = Bar("PlayerMPBar", canvas);
        gs.txtMana = Host.Label("PlayerMana", canvas);
        gs.barSP = Bar("PlayerSPBar", canvas);
        gs.txtStamina = Host.Label("PlayerStamina", canvas);
        gs.enemyName = Host.Label("OpponentName", canvas);
        gs.opponentLevelText = Host.Label("OpponentLevel", canvas);
        gs.opponentBarHP = Bar("OpponentHPBar", canvas);
        gs.opponentTxtHP = Host.Label("OpponentHP", canvas);
        gs.opponentBarMP = Host.Add<Image>("OpponentMPBar", canvas);
        gs.opponentTxtMana = Host.Label("OpponentMana", canvas);
        gs.opponentBarSP = Host.Add<Image>("OpponentSPBar", canvas);
        gs.opponentTxtStamina = Host.Label("OpponentStamina", canvas);
        player.effectPanel = Host.Make("PlayerEffects", canvas).transform;
        opponent.effectPanel = Host.Make("OpponentEffects", canvas).transform;
        Stats("PlayerStats", canvas, gs, true);
        Stats("OpponentStats", canvas, gs, false);

        HistoryText history = gs.historyText = Host.Make("History", canvas, typeof(Text), typeof(HistoryText)).GetComponent<HistoryText>();
        history.text = history.GetComponent<Text>();
        history.gameObject.SetActive(false);

        GameObject actions = player.buttonsToHidePanel = Host.Make("Actions", canvas);
        ActionNames names = Host.Add<ActionNames>("ActionButtons", actions.transform);
        names.gameStatus = gs;
        gs.actionButtonPanel = names.transform;
        gs.actionButtonPrefab = BattlePrefabs.ActionButton;
        Host.Button("RunAway", actions.transform, gs.runAway);
        // PlayerController's pad, made through the constructor the script gives it: it refuses a move out of turn.
        PlayerController pad = new PlayerController(player.gameObject);
        Transform padPanel = Host.Make("Pad", canvas).transform;
        Host.Button("PadAttack", padPanel, pad.attack);
        Host.Button("PadShout", padPanel, pad.shout);
        Host.Button("PadBlock", padPanel, pad.block);
        Host.Button("PadRest", padPanel, pad.sleep);
        player.dimBlock = Host.Make("DimBlock", canvas, typeof(Overlay));
        player.dimBlock.SetActive(false);

        InventoryParts.Build(canvas, gs);
        canvas.Find("Bag").SetParent(actions.transform, false); // the bag is one of the turn's moves: using an item ends the turn

        Menu load = gs.LoadScreen = Host.Make("LoadScreen", canvas, typeof(Menu), typeof(LoadScreen), typeof(Overlay)).GetComponent<Menu>();
        LoadScreen loadScreen = load.GetComponent<LoadScreen>();
        loadScreen.gameStatus = gs;
        loadScreen.quoteText = Host.Label("Quote", load.transform);
        loadScreen.loadingSlider = Host.Add<Slider>("Loading", load.transform);
        loadScreen.sceneToLoad = "Palace";
        load.gameObject.SetActive(false);

        menus.gameOverMenu = Menu("GameOver", canvas);
        menus.reasonOfDeathText = Host.Label("Reason", menus.gameOverMenu.transform);
        Host.Button("Restart", menus.gameOverMenu.transform, loadScreen.resetGame).onClick.AddListener(() => menus.ShowMenu(load));
        menus.winMenu = Menu("Victory", canvas);
        gs.endGameText = Host.Label("Rewards", menus.winMenu.transform);
        InventoryParts.BuildShop("Loot", menus.winMenu.transform, gs, 2);
        Host.Button("Palace", menus.winMenu.transform, () => menus.ShowMenu(load));
        menus.gameFinishedMenu = Menu("GameFinished", canvas);
        Host.Button("NewGame", menus.gameFinishedMenu.transform, loadScreen.resetGame).onClick.AddListener(() => menus.ShowMenu(load));
        BossPrefabs.Screen(canvas, gs);
        foreach (Menu m in new[] { menus.gameOverMenu, menus.winMenu, menus.gameFinishedMenu }) m.gameObject.SetActive(false);
        foreach (string screen in new[] { "ItemDescription", "Warning" }) canvas.Find(screen).SetParent(canvas, false); // drawn over the menus: the loot's Take, the warning's OK
    }

    // A fighter: Player on a RectTransform tagged with its name; child 0 the figure ("Sprite", with the clips), child 1 the
    // canvas of its floating text and text bubble, child 2 its shadow.
    static CharacterBuilder Fighter(string name, Transform arena, float x)
    {
        GameObject go = Host.Make(name, arena, typeof(RectTransform), typeof(Player), typeof(AudioSource), typeof(BoxCollider2D));
        go.transform.localPosition = new Vector3(x, 0f, 0f);
        go.tag = name;
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        Player player = go.GetComponent<Player>();
        CharacterBuilder body = CharacterParts.Build("Sprite", go.transform, null, name == "Player", false);
        body.player = player;
        body.gameObject.AddComponent<Animator>().runtimeAnimatorController = BattlePrefabs.Gladiator;
        Host.Make("PlayerCanvas", go.transform);
        player.spriteShaddow = Host.Make("Shadow", go.transform, typeof(SpriteRenderer)).transform;
        player.effectImagePrefab = BattlePrefabs.EffectIcon;
        return body;
    }

    // A bar that trails behind its value (TrailingBar), shown in the arena and the Palace.
    public static Image Bar(string name, Transform parent)
    {
        TrailingBar bar = Host.Make(name, parent, typeof(Image), typeof(TrailingBar)).GetComponent<TrailingBar>();
        bar.selfImage = bar.GetComponent<Image>();
        bar.trailImage = Host.Add<Image>("Trail", bar.transform);
        return bar.selfImage;
    }

    static void Stats(string name, Transform parent, GameStatus gs, bool isPlayer)
    {
        TestingStats stats = Host.Make(name, parent, typeof(Text), typeof(TestingStats)).GetComponent<TestingStats>();
        stats.gameStatus = gs;
        stats.text = stats.GetComponent<Text>();
        stats.isPlayer = isPlayer;
    }

    static Menu Menu(string name, Transform parent)
    {
        return Host.Make(name, parent, typeof(Menu), typeof(Overlay)).GetComponent<Menu>();
    }
}

// The host's names for the action buttons GameStatus.generateActionButtons makes (all copies of one prefab, told apart on
// screen by their icons): each is named after its action's title, for a player to tap ("Attack", "Rest", "FrostBall").
public class ActionNames : MonoBehaviour
{
    public GameStatus gameStatus;

    void Start()
    {
        foreach (Transform button in transform)
            button.name = gameStatus.getActionByID(button.GetComponent<PointerListener>().id).getTitle().Replace(" ", "");
    }
}
