// The Palace scene: the hub between fights.
using UnityEngine;
using UnityEngine.UI;

public static class PalaceScene
{
    /// <summary>
    /// Both are prefabs under the inactive holder, made by BuildPrefabs and handed to the
    /// EnemySlotPanel in Build, so Build needs BuildPrefabs to have run first, as Prefabs.Build
    /// arranges.
    /// </summary>
    static GameObject enemySlot, deadSlot;
    /// <summary>
    /// The critters' pictures in the order rat, bat, skeleton, ghost, which is the order Build
    /// reads them into IntroScreen. BossPrefabs.Critters uses another order and other objects, so
    /// the two arrays can't stand in for each other.
    /// </summary>
    static GameObject[] critters;

    // The opponent slots of a chapter (EnemySlotPanel) and the critters' pictures the night shows (IntroScreen).
    public static void BuildPrefabs()
    {
        // Each part below is stored in an EnemySlot field. Instantiate remaps references within a
        // copied hierarchy, so every copy's EnemySlot points at that copy's own figure, flag and
        // texts.
        enemySlot = Prefabs.Make("EnemySlot", typeof(Button), typeof(EnemySlot));
        EnemySlot slot = enemySlot.GetComponent<EnemySlot>();
        // The figure is drawn with UI Images (isImage true), with no GameStatus and not as the
        // player.
        slot.cb = CharacterParts.Build("Figure", enemySlot.transform, null, false, true);
        slot.flag = Host.Make("Flag", enemySlot.transform, typeof(Image));
        slot.nameText = Host.Label("Name", enemySlot.transform);
        slot.classText = Host.Label("Class", enemySlot.transform);
        slot.levelText = Host.Label("Level", enemySlot.transform);
        slot.lockedText = Host.Label("Locked", enemySlot.transform);
        slot.effectPanel = Host.Add<EnemyEffectsPanel>("Abilities", enemySlot.transform);
        // There are five ability icons, all hidden until an opponent's abilities show them,
        // matching the five on the load screen's opponent panel.
        for (int i = 0; i < 5; i++) Host.Make("Ability", slot.effectPanel.transform, typeof(Image)).SetActive(false);
        enemySlot.GetComponent<Button>().onClick.AddListener(slot.startBattle); // as set on the prefab in the editor: each copy starts its own fight
        // The dead slot has no EnemySlot component, and NameSlots tells a dead place from a live
        // one by that alone.
        deadSlot = Prefabs.Make("DeadSlot");
        Host.Label("Dead", deadSlot.transform, "Dead");
        critters = new GameObject[4];
        string[] names = { "Rat", "Bat", "Skeleton", "Ghost" };
        // Each picture is only an Image; nothing here gives it a sprite.
        for (int i = 0; i < 4; i++) critters[i] = Prefabs.Make(names[i], typeof(Image));
    }

    /// <summary>
    /// Builds the Palace roughly in dependency order: the pool, GameStatus, the world and the
    /// gladiator, the camera that needs the gladiator's places, then the canvas, whose buttons are
    /// wired to objects made above them. Every Menu except the intro ends hidden, so the scene
    /// opens on the intro.
    /// </summary>
    public static void Build()
    {
        // As in the arena, the pool comes first because Player.Awake takes its floating text from
        // it.
        BattlePrefabs.Pooler();
        GameStatus gs = Host.Root("GameStatus", typeof(GameStatus), typeof(AudioSource)).GetComponent<GameStatus>();
        gs.scene = "Palace";
        // One AudioSource serves as both the current and the gladiator music; unlike the arena, no
        // crowd or boss source is set.
        gs.currentMusicSource = gs.gladiatorMusicAudioSource = gs.GetComponent<AudioSource>();

        // The Palace: the places the camera moves to, the clouds, the walls and sun that the night darkens, the gladiator.
        Transform world = Host.Root("Palace").transform;
        // The arrays are empty rather than null, so the scroller has no layers to move.
        scroll clouds = Host.Add<scroll>("Clouds", world);
        clouds.speed = new float[0];
        clouds.renderer = new Renderer[0];
        gs.backgroundScroller = clouds;
        // These are world positions the camera moves to: shop at (-3,0) left, magic shop at (3,0)
        // right, trainer and gladiator a row lower at y -1, master at y 1, the arena at y 2, and
        // the intro highest at y 4.
        Transform shopPlace = Place("ShopPlace", world, -3, 0), magicPlace = Place("MagicPlace", world, 3, 0);
        Transform trainerPlace = Place("TrainerPlace", world, -1.5f, -1), playerPlace = Place("PlayerPlace", world, 1.5f, -1);
        Transform masterPlace = Place("MasterPlace", world, 0, 1), arenaPlace = Place("ArenaPlace", world, 0, 2);
        SpriteRenderer walls = Host.Add<SpriteRenderer>("Walls", world);
        SpriteRenderer sun = Host.Add<SpriteRenderer>("Sun", world);
        sun.sprite = new Sprite { name = "sun" };

        // The Player gets a RectTransform and its own AudioSource, and stands at the gladiator's
        // place in world space.
        GameObject playerObject = Host.Make("Player", world, typeof(RectTransform), typeof(Player), typeof(Animator), typeof(AudioSource));
        playerObject.transform.position = playerPlace.position;
        Player player = playerObject.GetComponent<Player>();
        player.gameStatus = gs;
        // This marks the Player as the Palace one, not a fighter in the arena.
        player.isPalace = true;
        player.effectImagePrefab = BattlePrefabs.EffectIcon;
        CharacterBuilder figure = CharacterParts.Build("Gladiator", playerObject.transform, gs, true, false);
        figure.player = player;
        // The shadow is a child of the world, not of the gladiator, so moving the gladiator's
        // transform does not carry it along.
        player.spriteShaddow = Host.Add<SpriteRenderer>("Shadow", world).transform;
        gs.Player = playerObject;
        gs.characterBuilderPlayer = figure;

        // The camera's BoxCollider2D becomes its Bounds but starts disabled.
        GameObject cameraObject = Host.Root("Main Camera", typeof(Camera), typeof(AudioSource), typeof(BoxCollider2D), typeof(CameraController));
        CameraController cam = gs.cameraController = cameraObject.GetComponent<CameraController>();
        cam.isPalace = true;
        cam.playerScript = player;
        cam.Player = playerObject.transform;
        cam.Bounds = cameraObject.GetComponent<BoxCollider2D>();
        cam.Bounds.enabled = false;
        // Each of these places is both the camera's target and the anchor of its bubble. The
        // master has no bubble and the arena only a bubble.
        cam.shopTransform = cam.shopBubbleTransform = shopPlace;
        cam.magicTransform = cam.magicBubbleTransform = magicPlace;
        cam.trainerTransform = cam.trainerBubbleTransform = trainerPlace;
        cam.playerTransform = cam.playerBubbleTransform = playerPlace;
        cam.masterTransform = masterPlace;
        cam.battleBubbleTransform = arenaPlace;
        cam.introTransform = Place("IntroPlace", world, 0, 4);
        // Only the walls are darkened, and no object is hidden at night.
        cam.spritesToColor = new[] { walls };
        cam.objectsToHide = new GameObject[0];
        cam.sunSprite = sun;
        cam.moonSprite = new Sprite { name = "moon" };

        GameObject canvas = Host.Root("Canvas", typeof(RectTransform), typeof(Canvas), typeof(MenuManager));
        Transform ui = canvas.transform;
        MenuManager menus = canvas.GetComponent<MenuManager>();
        gs.Canvas = ui;

        // Always on screen: gold, the bars, the portrait, the effects, the news line, the day, a new trophy.
        Host.Label("Gold", Host.Add<Gold>("GoldPanel", ui).transform);
        // The bars share a parent with an Animator, so they animate as a group.
        Transform bars = Host.Make("Bars", ui, typeof(Animator)).transform;
        gs.barHP = BattleSceneBuilder.Bar("HealthBar", bars);
        gs.txtHP = Host.Label("HP", bars);
        gs.barMP = BattleSceneBuilder.Bar("ManaBar", bars);
        gs.txtMana = Host.Label("Mana", bars);
        gs.barSP = BattleSceneBuilder.Bar("StaminaBar", bars);
        gs.txtStamina = Host.Label("Stamina", bars);
        // The arrow is kept as a GameObject so GameStatus can show or hide the whole label.
        gs.arrowStats = Host.Label("PointsArrow", ui, "Points to spend!").gameObject;
        characterPicture picture = Host.Add<characterPicture>("Portrait", ui);
        // The portrait has six Image parts, fewer than the nine that CharacterParts gives a full
        // figure.
        for (int i = 0; i < 6; i++) Host.Make("Part", picture.transform, typeof(Image));
        picture.player = player;
        picture.playerCanvas = Host.Make("FloatingText", ui).transform;
        player.characterPicture = picture;
        player.effectPanel = Host.Make("Effects", ui).transform;
        // The news line starts hidden.
        HistoryText history = gs.historyText = Host.Make("History", ui, typeof(Text), typeof(Animator), typeof(HistoryText)).GetComponent<HistoryText>();
        history.text = history.GetComponent<Text>();
        history.gameObject.SetActive(false);
        // The day display starts hidden. The same object is also given to the camera here and to
        // the transition below.
        DayDisplay day = gs.dayDisplay = Host.Make("Day", ui, typeof(Text), typeof(DayDisplay)).GetComponent<DayDisplay>();
        day.gameStatus = gs;
        day.dayText = day.GetComponent<Text>();
        day.gameObject.SetActive(false);
        cam.dayDisplay = day.gameObject;
        TrophyAnimation newTrophy = Host.Make("NewTrophy", ui, typeof(TrophyAnimation)).GetComponent<TrophyAnimation>();
        newTrophy.gameStatus = gs;
        newTrophy.trophyImage = Host.Add<Image>("TrophyImage", newTrophy.transform);
        newTrophy.trophyText = Host.Label("TrophyName", newTrophy.transform);
        // The trophy's show clip lasts 3 s and calls hideTrophy at its very end.
        BattlePrefabs.Animate(newTrophy.gameObject, BattlePrefabs.Clip("show", 3f, "hideTrophy", 3f));
        ImageLoader imageLoader = Host.Add<ImageLoader>("ImageLoader", ui);
        // The ability panel starts hidden.
        gs.abilityPanelObj = Host.Add<AbilityPanel>("AbilityPanel", ui).gameObject;
        gs.abilityPanelObj.GetComponent<AbilityPanel>().gameStatus = gs;
        gs.abilityPanelObj.SetActive(false);

        Menu intro = Host.Add<Menu>("Intro", ui);
        Menu palace = Host.Add<Menu>("Hall", ui);
        Menu home = Host.Add<Menu>("Home", ui);
        Menu trainer = Host.Add<Menu>("TrainerPage", ui);
        Menu master = Host.Add<Menu>("MasterPage", ui);
        Menu chapters = Host.Add<Menu>("Chapters", ui);
        Menu opponents = Host.Add<Menu>("Opponents", ui);
        Menu status = Host.Add<Menu>("StatusPage", ui);
        Menu stats = Host.Add<Menu>("StatsPage", ui);
        Menu trophies = Host.Add<Menu>("TrophyPage", ui);
        Menu options = Host.Add<Menu>("OptionsPage", ui);
        Menu store = Host.Add<Menu>("StorePage", ui);
        Menu tutorial = Host.Add<Menu>("TutorialPage", ui);
        Menu load = gs.LoadScreen = Host.Make("LoadScreen", ui, typeof(Menu), typeof(LoadScreen)).GetComponent<Menu>();
        // The intro is the current menu. It is the one page never hidden below; the hall is hidden
        // after its buttons are made.
        menus.currentMenu = intro;

        // The fade between day and night: its clips end by calling doNextAction.
        TransitionScreen transition = gs.transitionScreen = Host.Make("Transition", ui, typeof(CanvasGroup), typeof(Animator), typeof(TransitionScreen)).GetComponent<TransitionScreen>();
        transition.animator = transition.GetComponent<Animator>();
        // turnOn lasts 0.4 s and fires doNextAction at its end. turnOff has no event, so nothing
        // follows it.
        transition.animator.runtimeAnimatorController = BattlePrefabs.Controller(BattlePrefabs.Clip("turnOn", 0.4f, "doNextAction", 0.4f), BattlePrefabs.Clip("turnOff", 0.4f));
        transition.canvasGroup = transition.GetComponent<CanvasGroup>();
        transition.gameStatus = gs;
        transition.menuManager = menus;
        transition.MainCameraController = cam;
        transition.introMenu = intro;
        // The hall is both the menu the transition starts from and the one it treats as empty.
        transition.initialPositionMenu = transition.emptyMenu = palace;
        transition.dayDisplay = day.gameObject;

        // The intro (and the night): its Skip begins the day.
        IntroScreen introScreen = intro.gameObject.AddComponent<IntroScreen>();
        introScreen.text = Host.Label("Story", intro.transform);
        introScreen.gameStatus = gs;
        introScreen.imageLoader = imageLoader;
        introScreen.transitionScreen = transition.gameObject;
        introScreen.ratPrefab = critters[0];
        introScreen.batPrefab = critters[1];
        introScreen.skelPrefab = critters[2];
        introScreen.ghostPrefab = critters[3];
        // UnityEvent calls its listeners in the order they were added, so Skip wakes the
        // transition before GameStatus starts the Palace day.
        Button skip = Host.Button("Skip", intro.transform, transition.awaken);
        skip.onClick.AddListener(gs.startPalaceScene);
        introScreen.skipButton = skip.gameObject;

        // The hall: a button on each place (CameraController keeps them over their places), the pages.
        Inventory inv = InventoryParts.Build(ui, gs);
        // The two flags pick the bubble's speaker: (false,false) shop, (false,true) magic shop,
        // (true,false) trainer.
        TextBubble shopGreeting = Bubble("ShopGreeting", ui, false, false), magicGreeting = Bubble("MagicGreeting", ui, false, true);
        TextBubble trainerGreeting = Bubble("TrainerGreeting", ui, true, false);
        cam.greetingBubbleShop = shopGreeting.gameObject;
        cam.greetingBubbleMagicShop = magicGreeting.gameObject;
        // Shop kinds 0 and 1 are the two Palace shops; the arena's loot uses kind 2.
        Menu shop = ShopScreen(InventoryParts.BuildShop("ShopScreen", ui, gs, 0), menus, palace, cam, shopGreeting);
        Menu magic = ShopScreen(InventoryParts.BuildShop("MagicShopScreen", ui, gs, 1), menus, palace, cam, magicGreeting);

        // Each place button first moves the camera to its place, then opens the page. The arena's
        // button shows an ad instead of moving the camera.
        cam.playerButtonTransform = PlaceButton("Gladiator", palace, () => cam.moveTo("player"), () => menus.ShowMenu(home));
        cam.battleButtonTransform = PlaceButton("Arena", palace, gs.showAd, () => menus.ShowMenu(chapters));
        cam.shopButtonTransform = PlaceButton("Shop", palace, () => cam.moveTo("shop"), () => menus.ShowMenu(shop));
        cam.magicShopButtonTransform = PlaceButton("MagicShop", palace, () => cam.moveTo("magic"), () => menus.ShowMenu(magic));
        cam.trainerButtonTransform = PlaceButton("Trainer", palace, () => cam.moveTo("trainer"), () => menus.ShowMenu(trainer));
        // A third listener shows the trainer's greeting. The camera has no field for this bubble,
        // unlike the two shop greetings.
        cam.trainerButtonTransform.GetComponent<Button>().onClick.AddListener(() => trainerGreeting.gameObject.SetActive(true));
        // The master's button transform is not kept, because the camera has no field for it.
        PlaceButton("Master", palace, () => cam.moveTo("master"), () => menus.ShowMenu(master));
        Host.Button("Trophies", palace.transform, () => menus.ShowMenu(trophies)).onClick.AddListener(() => cam.click("click"));
        Host.Button("Options", palace.transform, () => menus.ShowMenu(options)).onClick.AddListener(() => cam.click("click"));
        // The Help button is kept so that the tutorial section below can add its listeners to it.
        Button help = cam.tutorialButton = Host.Button("Help", palace.transform, () => menus.ShowMenu(tutorial));
        palace.gameObject.SetActive(false);

        // The gladiator's corner: sleep, the status and stats pages.
        StatusUpdater statusUpdater = status.gameObject.AddComponent<StatusUpdater>();
        Host.Button("Sleep", home.transform, transition.sleep);
        // The page opens first, then update refreshes its bars and texts.
        Host.Button("Status", home.transform, () => menus.ShowMenu(status)).onClick.AddListener(statusUpdater.update);
        Host.Button("Stats", home.transform, () => menus.ShowMenu(stats));
        Back(home, menus, palace, cam);

        // Train calls inv.train with 10; the master's book calls readFirstBook with 0.
        Host.Button("Train", trainer.transform, () => inv.train(10));
        // Leaving the trainer also hides the trainer's greeting.
        Back(trainer, menus, palace, cam).onClick.AddListener(trainerGreeting.hide);
        Host.Button("FirstBook", master.transform, () => inv.readFirstBook(0));
        Back(master, menus, palace, cam);

        // The arena: the chapters (button, lock, finished mark), then a chapter's opponents and its boss.
        EnemySlotPanel slots = gs.enemySlotPanel = Host.Add<EnemySlotPanel>("Slots", opponents.transform);
        slots.gameStatus = gs;
        slots.imageLoader = imageLoader;
        slots.enemySlotPrefab = enemySlot;
        slots.enemyDeadSlotPrefab = deadSlot;
        slots.chapterText = Host.Label("ChapterName", slots.transform);
        // There are three chapter groups; GameStatus keeps each group's transform, indexed 0 to 2.
        gs.chapter = new Transform[3];
        string[] numerals = { "I", "II", "III" };
        for (int i = 0; i < 3; i++)
        {
            // c is a fresh copy for each pass. A for loop's i is one shared variable, so lambdas
            // capturing i would all see 3 after the loop, and setChapter(3) would run for every
            // button.
            int c = i;
            Transform group = gs.chapter[i] = Host.Make("ChapterGroup" + (i + 1), chapters.transform).transform;
            Button open = Host.Make("Chapter" + (i + 1), group, typeof(Image), typeof(Button)).GetComponent<Button>();
            // Every chapter starts locked: not interactable and tinted dark grey (0.1 in each
            // channel).
            open.interactable = false;
            open.GetComponent<Image>().color = new Color(.1f, .1f, .1f);
            open.onClick.AddListener(() => gs.setChapter(c));
            open.onClick.AddListener(() => menus.ShowMenu(opponents));
            // Renaming comes last, after the chapter is set and its page shown, so it works on the
            // slots just made for that chapter.
            open.onClick.AddListener(() => NameSlots(slots.transform));
            Host.Label("Lock", group, "Chapter " + numerals[i] + " locked");
            // Each group has a lock label, shown from the start, and a finished label, which
            // starts hidden.
            Host.Label("Finished", group, "Chapter " + numerals[i] + " finished").gameObject.SetActive(false);
        }
        Host.Button("Back", chapters.transform, () => menus.ShowMenu(palace));
        // The boss slot is a child of the opponents page, not of the slots panel, so NameSlots'
        // count of the panel's children leaves it out.
        EnemySlot boss = slots.bossSlot = Host.Make("Boss", opponents.transform, typeof(Button), typeof(EnemySlot)).GetComponent<EnemySlot>();
        boss.isBoss = true;
        // The boss's face is a single Image with a CharacterBuilder marked as a boss, and the
        // panel keeps that Image.
        CharacterBuilder bossFace = Host.Make("BossFace", boss.transform, typeof(Image), typeof(CharacterBuilder)).GetComponent<CharacterBuilder>();
        bossFace.isBoss = true;
        slots.bossImage = bossFace.GetComponent<Image>();
        boss.nameText = Host.Label("BossName", boss.transform);
        boss.levelText = Host.Label("BossLevel", boss.transform);
        boss.lockedText = Host.Label("BossLocked", boss.transform);
        boss.GetComponent<Button>().onClick.AddListener(boss.startBattle);
        Host.Button("Back", opponents.transform, () => menus.ShowMenu(chapters));

        // The load screen: a quote, or the opponent about to be fought (ImageLoader).
        LoadScreen loadScreen = load.GetComponent<LoadScreen>();
        loadScreen.gameStatus = gs;
        // This marks the load screen as the Palace one.
        loadScreen.isPalace = true;
        loadScreen.quoteText = Host.Label("Quote", load.transform);
        loadScreen.QuoteObject = loadScreen.quoteText.gameObject;
        loadScreen.loadingSlider = Host.Add<Slider>("Loading", load.transform);
        // One object is both the load screen's opponent block and the ImageLoader's panel, so
        // showing it shows the loaded opponent.
        GameObject specs = loadScreen.GladiatorSpecsObject = imageLoader.panel = Host.Make("Opponent", load.transform);
        imageLoader.parentTransform = Host.Make("Picture", specs.transform).transform;
        imageLoader.nameText = Host.Label("OpponentName", specs.transform);
        imageLoader.specsText = Host.Label("OpponentSpecs", specs.transform);
        imageLoader.effectPanel = Host.Make("OpponentAbilities", specs.transform);
        // There are five ability icons, like the slot prefab's, but these are not hidden one by
        // one; the whole block starts hidden.
        for (int i = 0; i < 5; i++) Host.Make("Ability", imageLoader.effectPanel.transform, typeof(Image));
        specs.SetActive(false);

        // The status page (bars and texts copied from the gladiator's) and the gold.
        statusUpdater.gameStatus = gs;
        statusUpdater.expBar = Host.Add<Image>("ExperienceBar", status.transform);
        statusUpdater.hpBar = Host.Add<Image>("HealthBar", status.transform);
        statusUpdater.mpBar = Host.Add<Image>("ManaBar", status.transform);
        statusUpdater.spBar = Host.Add<Image>("StaminaBar", status.transform);
        statusUpdater.hpText = Host.Label("Health", status.transform);
        statusUpdater.mpText = Host.Label("Mana", status.transform);
        statusUpdater.spText = Host.Label("Stamina", status.transform);
        // The score text gets a ScorePanelUpdater but no reference is set on it here.
        Host.Make("Score", status.transform, typeof(Text), typeof(ScorePanelUpdater));
        Host.Button("Back", status.transform, () => menus.ShowMenu(home));

        // The stats page: the class, the figures and the attribute points.
        StatsUpdater statsUpdater = stats.gameObject.AddComponent<StatsUpdater>();
        statsUpdater.gameStatus = gs;
        statsUpdater.mainAttributeImage = Host.Add<Image>("ClassPicture", stats.transform);
        // The three attribute backgrounds and the three class sprites share one index order:
        // strength/warrior, agility/rogue, intellect/mage.
        statsUpdater.attributeBackgroundImage = new[] { Host.Add<Image>("StrengthBack", stats.transform), Host.Add<Image>("AgilityBack", stats.transform), Host.Add<Image>("IntellectBack", stats.transform) };
        statsUpdater.sprite = new[] { new Sprite { name = "Warrior" }, new Sprite { name = "Rogue" }, new Sprite { name = "Mage" } };
        // The figures are built by the Gladiators scene's builder, with false as its last flag.
        GladiatorsScene.Attributes(gs, Host.Make("Figures", stats.transform, typeof(Animator)).transform, stats.transform, false);
        Host.Button("Back", stats.transform, () => menus.ShowMenu(home));

        // The trophies: a slot each, the play statistics, a trophy's description.
        TrophyPanel trophyPanel = Host.Add<TrophyPanel>("Trophies", trophies.transform);
        trophyPanel.gameStatus = gs;
        trophyPanel.emptyTrophy = new Sprite { name = "emptyTrophy" };
        // There are 33 trophy slots, named Trophy1 to Trophy33.
        for (int i = 0; i < 33; i++)
        {
            // trophySlot is declared inside the loop body, so each lambda captures its own slot
            // without the copy the chapter loop needs.
            TrophySlot trophySlot = Host.Make("Trophy" + (i + 1), trophyPanel.transform, typeof(Image), typeof(Button), typeof(TrophySlot)).GetComponent<TrophySlot>();
            trophySlot.GetComponent<Button>().onClick.AddListener(() => trophyPanel.showTrophyDescription(trophySlot));
        }
        trophyPanel.statsText = Host.Label("PlayStats", trophies.transform);
        trophyPanel.backButtonObject = Host.Button("Back", trophies.transform, () => menus.ShowMenu(palace)).gameObject;
        GameObject trophyDescription = trophyPanel.trophyDescriptionObject = Host.Make("TrophyDescription", trophies.transform);
        trophyPanel.trophyTitle = Host.Label("Title", trophyDescription.transform);
        trophyPanel.trophyIcon = Host.Add<Image>("Icon", trophyDescription.transform);
        trophyPanel.trophyDescription = Host.Label("Description", trophyDescription.transform);
        Host.Button("Close", trophyDescription.transform, trophyPanel.hideTrophyDescription);
        // The description box stays hidden until a slot is tapped.
        trophyDescription.SetActive(false);

        // The options: sound, music and ads (each toggle shows while on), the store, leaving the Palace.
        Option option = options.gameObject.AddComponent<Option>();
        option.gameStatus = gs;
        // These labels are the toggles' on-marks: each shows only while its setting is on.
        option.soundOnToggle = Host.Label("SoundOn", options.transform, "Sound on").gameObject;
        option.musicOnToggle = Host.Label("MusicOn", options.transform, "Music on").gameObject;
        option.adsToggle = Host.Label("AdsOn", options.transform, "Ads on").gameObject;
        Host.Button("Sound", options.transform, option.toggleSound);
        Host.Button("Music", options.transform, option.toggleMusic);
        Host.Button("Ads", options.transform, option.toggleAds);
        Host.Button("Store", options.transform, () => menus.ShowMenu(store));
        // Exit runs in order: GameStatus leaves the Palace, the scene is set to Gladiators,
        // loading starts, then the load menu shows.
        Button exit = Host.Button("Exit", options.transform, gs.exitFromPalace);
        exit.onClick.AddListener(() => loadScreen.setScene("Gladiators"));
        exit.onClick.AddListener(loadScreen.loadScene);
        exit.onClick.AddListener(() => menus.ShowMenu(load));
        Host.Button("Back", options.transform, () => menus.ShowMenu(palace));

        // Each store button calls one Purchaser method on the store page.
        Purchaser purchaser = store.gameObject.AddComponent<Purchaser>();
        Host.Button("BuyConsumable", store.transform, purchaser.BuyConsumable);
        Host.Button("BuyNonConsumable", store.transform, purchaser.BuyNonConsumable);
        Host.Button("BuySubscription", store.transform, purchaser.BuySubscription);
        Host.Button("RestorePurchases", store.transform, purchaser.RestorePurchases);
        Host.Button("Back", store.transform, () => menus.ShowMenu(options));

        // The tutorial: its pages, the next page, and the way back that its last page takes.
        Tutorial tips = Host.Add<Tutorial>("Tips", tutorial.transform);
        // There are four tip pages, each a label named Tip under the Tips object.
        string[] pages = { "Tap the Arena to choose an opponent.", "Buy food and gear in the shops.", "Sleep to recover; beware of the night.", "Eat: hunger grows every day." };
        foreach (string page in pages) Host.Label("Tip", tips.transform, page);
        Host.Button("NextTip", tutorial.transform, tips.goToNext);
        // The tutorial's Close returns to the hall and sends the camera to its initial place.
        tips.backButton = Host.Button("Close", tutorial.transform, () => menus.ShowMenu(palace));
        tips.backButton.onClick.AddListener(() => cam.moveTo("initial"));
        // After Help opens the tutorial page, it activates the tips and calls reset on them.
        help.onClick.AddListener(() => tips.gameObject.SetActive(true));
        help.onClick.AddListener(tips.reset);

        // The hall was hidden earlier, and the shop screens are not listed, so what stays up is
        // the intro and whatever BuildShop leaves active.
        foreach (Menu m in new[] { home, trainer, master, chapters, opponents, status, stats, trophies, options, store, tutorial, load })
            m.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds an empty object at the world position (x, y, 0), used as a target for the camera and
    /// bubbles.
    /// </summary>
    static Transform Place(string name, Transform parent, float x, float y)
    {
        Transform t = Host.Make(name, parent).transform;
        t.position = new Vector3(x, y, 0);
        return t;
    }

    /// <summary>
    /// Move is added before open, so a tap starts the camera's move and then shows the page.
    /// </summary>
    static RectTransform PlaceButton(string name, Menu hall, UnityEngine.Events.UnityAction move, UnityEngine.Events.UnityAction open)
    {
        GameObject go = Host.Make(name, hall.transform, typeof(RectTransform), typeof(Button));
        go.GetComponent<Button>().onClick.AddListener(move);
        go.GetComponent<Button>().onClick.AddListener(open);
        return (RectTransform)go.transform;
    }

    /// <summary>
    /// The greet clip runs 2 s: it plays the bubble sound at 0 s and hides the bubble at 2 s. Each
    /// bubble starts inactive.
    /// </summary>
    static TextBubble Bubble(string name, Transform parent, bool isTrainer, bool isMagic)
    {
        TextBubble bubble = Host.Make(name, parent, typeof(TextBubble)).GetComponent<TextBubble>();
        BattlePrefabs.Animate(bubble.gameObject, BattlePrefabs.Clip("greet", 2f, "playBubbleSound", 0f, "hide", 2f));
        bubble.greetText = Host.Label("Greeting", bubble.transform);
        bubble.isTrainer = isTrainer;
        bubble.isMagic = isMagic;
        bubble.gameObject.SetActive(false);
        return bubble;
    }

    // A shop's screen opens as a menu; leaving it goes back to the hall.
    static Menu ShopScreen(Shop shop, MenuManager menus, Menu hall, CameraController cam, TextBubble greeting)
    {
        // The shop's grandparent is the screen BuildShop made. Find searches only that screen's
        // direct children for Leave.
        Transform screen = shop.transform.parent.parent;
        Button leave = screen.Find("Leave").GetComponent<Button>();
        leave.onClick.AddListener(() => menus.ShowMenu(hall));
        leave.onClick.AddListener(() => cam.moveTo("initial"));
        leave.onClick.AddListener(greeting.hide);
        // The Menu is added after the leave button is wired; it is what the hall's shop button
        // opens.
        return screen.gameObject.AddComponent<Menu>();
    }

    /// <summary>
    /// Back returns to the hall and the camera to its initial place; the button is returned so
    /// callers can add more listeners.
    /// </summary>
    static Button Back(Menu menu, MenuManager menus, Menu hall, CameraController cam)
    {
        Button back = Host.Button("Back", menu.transform, () => menus.ShowMenu(hall));
        back.onClick.AddListener(() => cam.moveTo("initial"));
        return back;
    }

    // The opponents' slots that generateEnemyList just made, named by their place for a player to tap.
    static void NameSlots(Transform panel)
    {
        // This renames the panel's last nine children, so the panel needs at least nine. With 10
        // children, for example, i = 0 reads child 10 - 9 + 0 = 1, and the chapter label at child
        // 0 is left alone.
        for (int i = 0; i < 9; i++)
        {
            Transform t = panel.GetChild(panel.childCount - 9 + i);
            // Names follow the place, not a count of live slots: a dead slot third in line is
            // Dead3, and the live one after it is Opponent4.
            t.name = (t.GetComponent<EnemySlot>() != null ? "Opponent" : "Dead") + (i + 1);
        }
    }
}
