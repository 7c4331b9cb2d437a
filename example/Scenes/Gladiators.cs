// The Gladiators scene: character creation.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BuildPrefabs registers the marker prefab under a Resources path. Build creates one GameStatus,
/// the Canvas with its MenuManager, and the creation and load screens, then hands GameStatus the
/// texts and buttons it writes to.
/// </summary>
public static class GladiatorsScene
{
    // The marker GameStatus.createPointAnimation puts on a stat that gains a point.
    public static void BuildPrefabs()
    {
        Resources.AddPrefab("Misc/PointAddedAnimation", Prefabs.Make("PointAddedAnimation"));
    }

    public static void Build()
    {
        // MenuManager is put on the Canvas itself, so the GetComponent below finds it there.
        GameObject canvas = Host.Root("Canvas", typeof(MenuManager));
        // The AudioSource sits on the same object as GameStatus and becomes its current music
        // source.
        GameStatus gs = Host.Root("GameStatus", typeof(GameStatus), typeof(AudioSource)).GetComponent<GameStatus>();
        MenuManager menus = canvas.GetComponent<MenuManager>();
        gs.scene = "Gladiators";
        gs.Canvas = canvas.transform;
        gs.currentMusicSource = gs.GetComponent<AudioSource>();
        scroll background = Host.Root("Background", typeof(scroll)).GetComponent<scroll>();
        // Both arrays are set empty, so the scroller is given no layers; GameStatus still receives
        // it as backgroundScroller.
        background.speed = new float[0];
        background.renderer = new Renderer[0];
        gs.backgroundScroller = background;

        Transform creation = Host.Add<Menu>("Creation", canvas.transform).transform;
        // Creation starts as the current menu, so the first ShowMenu call closes it before opening
        // the load screen.
        menus.currentMenu = creation.GetComponent<Menu>();
        // Each pass of the foreach has its own c, so every class button hands setClass its own
        // name; for example, the Rogue button calls setClass("Rogue").
        foreach (string c in new[] { "Warrior", "Rogue", "Mage" }) Host.Button(c, creation, () => gs.setClass(c));
        // Next buttons pass 1 and Prev buttons pass -1 to the matching GameStatus method.
        Host.Button("BodyNext", creation, () => gs.changeBody(1));
        Host.Button("BodyPrev", creation, () => gs.changeBody(-1));
        Host.Button("BeardNext", creation, () => gs.changeBeard(1));
        Host.Button("BeardPrev", creation, () => gs.changeBeard(-1));
        Host.Button("HairNext", creation, () => gs.changeHair(1));
        Host.Button("HairPrev", creation, () => gs.changeHair(-1));
        Host.Button("HairColorNext", creation, () => gs.changeHairColor(1));
        Host.Button("HairColorPrev", creation, () => gs.changeHairColor(-1));
        Host.Button("Random", creation, gs.generateRandomCharacter);
        gs.characterBuilderPlayer = CharacterParts.Build("Gladiator", creation, gs, true, true);

        // The stat texts share a parent whose Animator createPointAnimation makes glow.
        Attributes(gs, Host.Make("Stats", creation, typeof(Animator)).transform, creation, true);

        // One object is both a Menu, so MenuManager can show it, and the LoadScreen, which is
        // given the GameStatus, the next scene, and its quote text and slider.
        GameObject loadObject = Host.Make("LoadScreen", canvas.transform, typeof(Menu), typeof(LoadScreen));
        LoadScreen load = loadObject.GetComponent<LoadScreen>();
        load.gameStatus = gs;
        load.sceneToLoad = "Palace";
        load.quoteText = Host.Label("Quote", loadObject.transform);
        load.loadingSlider = Host.Add<Slider>("Loading", loadObject.transform);
        // It stays hidden until ShowMenu opens it through Menu.isOpen.
        loadObject.SetActive(false);
        gs.LoadScreen = loadObject.GetComponent<Menu>();

        Button begin = Host.Button("Begin", creation, gs.instantiateGold);
        // Listeners run in the order they were added, so instantiateGold runs before the load
        // screen is shown.
        begin.onClick.AddListener(() => menus.ShowMenu(gs.LoadScreen));
        gs.startButton = Hidden(begin.gameObject);
        // Both buttons start hidden. GameStatus holds Begin as startButton, and
        // MenuManager.setNewGame(true) shows Continue.
        menus.continueButton = Hidden(Host.Button("Continue", creation, () => menus.ShowMenu(gs.LoadScreen)).gameObject);
    }

    // The figures GameStatus writes, and the attribute points' buttons and icons. While the gladiator is created they show
    // once a class is chosen (setClass → setAttributesActive); later only reset and apply wait for a point to be spent.
    public static void Attributes(GameStatus gs, Transform figures, Transform buttons, bool creating)
    {
        gs.txtLevel = Host.Label("Level", figures);
        gs.txtClassName = Host.Label("Class", figures);
        // Only creation adds the HP, Mana and Stamina labels; otherwise those GameStatus fields
        // are not assigned here and keep whatever they held.
        if (creating)
        {
            gs.txtHP = Host.Label("HP", figures);
            gs.txtMana = Host.Label("Mana", figures);
            gs.txtStamina = Host.Label("Stamina", figures);
        }
        gs.txtAttack = Host.Label("Attack", figures);
        gs.txtArmor = Host.Label("Armor", figures);
        gs.txtAbility = Host.Label("Ability", figures);
        gs.txtStr = Host.Label("Strength", figures);
        gs.txtAgi = Host.Label("Agility", figures);
        gs.txtInt = Host.Label("Intellect", figures);
        gs.txtLuck = Host.Label("Luck", figures);
        gs.txtPointsToAllocate = Host.Label("Points", figures);
        // Each add button passes its attribute's name to addPoint.
        gs.strButton = Host.Button("AddStrength", buttons, () => gs.addPoint("strength")).gameObject;
        gs.agiButton = Host.Button("AddAgility", buttons, () => gs.addPoint("agility")).gameObject;
        gs.intButton = Host.Button("AddIntellect", buttons, () => gs.addPoint("intellect")).gameObject;
        gs.luckButton = Host.Button("AddLuck", buttons, () => gs.addPoint("luck")).gameObject;
        gs.strImg = Host.Make("StrengthIcon", buttons, typeof(Image));
        gs.agiImg = Host.Make("AgilityIcon", buttons, typeof(Image));
        gs.intImg = Host.Make("IntellectIcon", buttons, typeof(Image));
        gs.luckImg = Host.Make("LuckIcon", buttons, typeof(Image));
        gs.resetButton = Host.Button("Reset", buttons, gs.resetAttributes).gameObject;
        gs.applyButton = Host.Button("Apply", buttons, gs.applyAttribute).gameObject;
        GameObject[] waiting = { gs.strButton, gs.agiButton, gs.intButton, gs.luckButton, gs.strImg, gs.agiImg, gs.intImg, gs.luckImg, gs.resetButton, gs.applyButton };
        // While creating, all ten start hidden; otherwise only reset and apply do, so the four add
        // buttons and their icons stay visible.
        foreach (GameObject go in creating ? waiting : new[] { gs.resetButton, gs.applyButton }) go.SetActive(false);
    }

    /// <summary>
    /// Returns the same object, so a button can be hidden and stored in one expression.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
