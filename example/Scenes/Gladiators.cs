// The Gladiators scene: character creation.
using UnityEngine;
using UnityEngine.UI;

public static class GladiatorsScene
{
    // The marker GameStatus.createPointAnimation puts on a stat that gains a point.
    public static void BuildPrefabs()
    {
        Resources.AddPrefab("Misc/PointAddedAnimation", Prefabs.Make("PointAddedAnimation"));
    }

    public static void Build()
    {
        GameObject canvas = Host.Root("Canvas", typeof(MenuManager));
        GameStatus gs = Host.Root("GameStatus", typeof(GameStatus), typeof(AudioSource)).GetComponent<GameStatus>();
        MenuManager menus = canvas.GetComponent<MenuManager>();
        gs.scene = "Gladiators";
        gs.Canvas = canvas.transform;
        gs.currentMusicSource = gs.GetComponent<AudioSource>();
        scroll background = Host.Root("Background", typeof(scroll)).GetComponent<scroll>();
        background.speed = new float[0];
        background.renderer = new Renderer[0];
        gs.backgroundScroller = background;

        Transform creation = Host.Add<Menu>("Creation", canvas.transform).transform;
        menus.currentMenu = creation.GetComponent<Menu>();
        foreach (string c in new[] { "Warrior", "Rogue", "Mage" }) Host.Button(c, creation, () => gs.setClass(c));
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
        Transform stats = Host.Make("Stats", creation, typeof(Animator)).transform;
        gs.txtLevel = Host.Label("Level", stats);
        gs.txtClassName = Host.Label("Class", stats);
        gs.txtHP = Host.Label("HP", stats);
        gs.txtMana = Host.Label("Mana", stats);
        gs.txtStamina = Host.Label("Stamina", stats);
        gs.txtAttack = Host.Label("Attack", stats);
        gs.txtArmor = Host.Label("Armor", stats);
        gs.txtAbility = Host.Label("Ability", stats);
        gs.txtStr = Host.Label("Strength", stats);
        gs.txtAgi = Host.Label("Agility", stats);
        gs.txtInt = Host.Label("Intellect", stats);
        gs.txtLuck = Host.Label("Luck", stats);
        gs.txtPointsToAllocate = Host.Label("Points", stats);

        // The attribute buttons and their icons show once a class is chosen (setClass → setAttributesActive).
        gs.strButton = Hidden(Host.Button("AddStrength", creation, () => gs.addPoint("strength")).gameObject);
        gs.agiButton = Hidden(Host.Button("AddAgility", creation, () => gs.addPoint("agility")).gameObject);
        gs.intButton = Hidden(Host.Button("AddIntellect", creation, () => gs.addPoint("intellect")).gameObject);
        gs.luckButton = Hidden(Host.Button("AddLuck", creation, () => gs.addPoint("luck")).gameObject);
        gs.strImg = Hidden(Host.Add<Image>("StrengthIcon", creation).gameObject);
        gs.agiImg = Hidden(Host.Add<Image>("AgilityIcon", creation).gameObject);
        gs.intImg = Hidden(Host.Add<Image>("IntellectIcon", creation).gameObject);
        gs.luckImg = Hidden(Host.Add<Image>("LuckIcon", creation).gameObject);
        gs.resetButton = Hidden(Host.Button("Reset", creation, gs.resetAttributes).gameObject);
        gs.applyButton = Hidden(Host.Button("Apply", creation, gs.applyAttribute).gameObject);

        GameObject loadObject = Host.Make("LoadScreen", canvas.transform, typeof(Menu), typeof(LoadScreen));
        LoadScreen load = loadObject.GetComponent<LoadScreen>();
        load.gameStatus = gs;
        load.sceneToLoad = "Palace";
        load.quoteText = Host.Label("Quote", loadObject.transform);
        load.loadingSlider = Host.Add<Slider>("Loading", loadObject.transform);
        loadObject.SetActive(false);
        gs.LoadScreen = loadObject.GetComponent<Menu>();

        Button begin = Host.Button("Begin", creation, gs.instantiateGold);
        begin.onClick.AddListener(() => menus.ShowMenu(gs.LoadScreen));
        gs.startButton = Hidden(begin.gameObject);
        menus.continueButton = Hidden(Host.Button("Continue", creation, () => menus.ShowMenu(gs.LoadScreen)).gameObject);
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
