// The arena's prefabs and animation clips: the background of each chapter with its camera and scroller, the action
// button and its description, the floating text, dust, text bubble and effect icon that Player takes from the
// ObjectPooler, and the spells, effects and explosions the ObjectPooler loads from Resources/Spells/….
using UnityEngine;
using UnityEngine.UI;

public static class BattlePrefabs
{
    /// <summary>
    /// Index i holds the background of chapter i + 1, built by Build as "Arena1" to "Arena3"; the
    /// array has room for exactly three.
    /// </summary>
    public static GameObject[] Backgrounds = new GameObject[3];
    /// <summary>
    /// CBT, Dust and TextBubble reach the pool through Pooler; ActionButton carries a
    /// PointerListener that points at the Description prefab.
    /// </summary>
    public static GameObject ActionButton, Description, CBT, Dust, TextBubble, EffectIcon;
    // A gladiator's clips with the events CharacterBuilder answers.
    public static RuntimeAnimatorController Gladiator;

    /// <summary>
    /// Each name here gets a moving spell prefab (speed 4 with a collider, see Missile) and also an
    /// explosion named "&lt;name&gt;ExplosionPrefab".
    /// </summary>
    static readonly string[] flying = { "fireball", "frostball", "poisonball", "thunderball", "energyball", "sing", "weaken", "slash", "pickpocket", "breakshield", "greenfireball" };
    /// <summary>
    /// These spells are built with speed 0, so they get no collider and no explosion of their own.
    /// </summary>
    static readonly string[] sticking = { "heal", "regen", "haste", "berserk", "strenghten", "magicshield", "manasteal", "cure", "charge" };
    /// <summary>
    /// Each becomes a bare prefab under Spells/Effects; sleep and manasteal are added apart, as
    /// splashes.
    /// </summary>
    static readonly string[] effects = { "channeling", "bleeding", "stun", "burn", "greenburn", "poison", "freeze", "shield", "berserk", "strenghten", "magicshield", "regen", "breakshield", "haste", "weaken", "sing" };
    /// <summary>
    /// These explosions are in addition to those of the flying spells; each is registered as
    /// "&lt;name&gt;ExplosionPrefab".
    /// </summary>
    static readonly string[] explosions = { "throwable", "bomb", "heal", "mana", "cure", "haste", "experience", "power", "weapon", "armor", "helmet", "shield", "ring",
        "backstab", "bashGround", "dead", "hitGround", "transform", "bash" };
    /// <summary>
    /// These are registered under their name as it stands, with no suffix added.
    /// </summary>
    static readonly string[] splashes = { "dustmissile", "shoutPrefab", "levelUpPrefab", "attributePrefab" };

    public static void Build()
    {
        // The kill clip is made apart so that its Kill behaviour can be set before it goes into
        // the controller; it is the only clip here with a behaviour.
        AnimationClip kill = Clip("kill", 0.6f, "killPlayer", 0.5f);
        kill.behaviours = new StateMachineBehaviour[] { new Kill() };
        // Events pair a function name with a time in seconds: Hit_0 lasts 0.5 s, firing
        // hitOpponent at 0.2 s and moveBack at 0.4 s.
        Gladiator = Controller(Clip("Hit_0", 0.5f, "hitOpponent", 0.2f, "moveBack", 0.4f), Clip("Hit_1", 0.6f, "criticalHit", 0.25f, "moveBack", 0.5f),
            Clip("miss", 0.5f, "miss", 0.2f, "moveBack", 0.4f), kill,
            Clip("backStab", 0.6f, "backStab", 0.3f), Clip("pierce", 0.6f, "pierce", 0.3f), Clip("bash", 0.6f, "bash", 0.3f));
        for (int i = 0; i < 3; i++) Backgrounds[i] = Background("Arena" + (i + 1));

        // The floating text plays "float" whenever it shows, through DefaultState, and calls
        // destroyObject at 1 s, the clip's end.
        CBT = Prefabs.Make("FloatingText", typeof(Text), typeof(QuickAnimation));
        Animate(CBT, Clip("float", 1f, "destroyObject", 1f));
        Dust = Prefabs.Make("Dust");
        TextBubble = Prefabs.Make("TextBubble");
        // The bubble's text sits two levels down: TextBubble, then Bubble, then Speech.
        Host.Add<Text>("Speech", Host.Make("Bubble", TextBubble.transform).transform);
        EffectIcon = Prefabs.Make("EffectIcon", typeof(Image));

        Description = Prefabs.Make("ActionDescription", typeof(ActionDescription));
        ActionDescription description = Description.GetComponent<ActionDescription>();
        description.titleText = Host.Label("Title", Description.transform);
        description.figuresText = Host.Label("Figures", Description.transform);
        ActionButton = Prefabs.Make("ActionButton", typeof(Button), typeof(PointerListener));
        PointerListener listener = ActionButton.GetComponent<PointerListener>();
        listener.button = ActionButton.GetComponent<Button>();
        listener.iconImage = Host.Add<Image>("Icon", ActionButton.transform);
        listener.descriptionPrefab = Description;
        // The button's click goes to listener.click on the same object.
        listener.button.onClick.AddListener(listener.click);

        // A single particle object is given to every Splash as its particleObject.
        GameObject particle = Prefabs.Make("Particle", typeof(SpriteRenderer));
        foreach (string name in flying) Missile(name + "SpellPrefab", 4f);
        foreach (string name in sticking) Missile(name + "SpellPrefab", 0f);
        Missile("throwablePrefab", 4f);
        // consumePrefab is built by hand rather than through Missile: it has no Missile component,
        // and its sprite sits on a child of an Item child.
        GameObject consume = Prefabs.Make("consumePrefab", typeof(QuickAnimation));
        Host.Make("Sprite", Host.Make("Item", consume.transform).transform, typeof(SpriteRenderer));
        Animate(consume, Clip("explode", 0.5f, "kill", 0.5f));
        Resources.AddPrefab("Spells/Spells/consumePrefab", consume);

        foreach (string name in effects) Resources.AddPrefab("Spells/Effects/" + name + "Prefab", Prefabs.Make(name + "Prefab"));
        // sleep and manasteal are registered as splashes with explosion false.
        Resources.AddPrefab("Spells/Effects/sleepPrefab", Splash("sleepPrefab", particle, false));
        Resources.AddPrefab("Spells/Effects/manastealPrefab", Splash("manastealPrefab", particle, false));

        foreach (string name in flying) Explosion(name + "ExplosionPrefab");
        foreach (string name in explosions) Explosion(name + "ExplosionPrefab");
        foreach (string name in splashes) Explosion(name);
        // bloodSplatter is the only splash built with explosion true.
        Resources.AddPrefab("Spells/Explosions/bloodSplatter", Splash("bloodSplatter", particle, true));
    }

    // The pool of the scene that holds fighters: it loads the Resources prefabs in its Awake, so it is the scene's first root.
    public static ObjectPooler Pooler()
    {
        // Host.Root keeps the object inactive until the whole scene stands, so the fields below
        // are set before its Awake runs.
        ObjectPooler pooler = Host.Root("ObjectPooler", typeof(ObjectPooler)).GetComponent<ObjectPooler>();
        pooler.CBTprefab = CBT;
        pooler.DUSTprefab = Dust;
        pooler.textBubblePrefab = TextBubble;
        return pooler;
    }

    // GameStatus.loadBackground: child 0 is the camera, whose child 0 is the scroller.
    static GameObject Background(string name)
    {
        GameObject root = Prefabs.Make(name);
        CameraController camera = Host.Make("Main Camera", root.transform, typeof(Camera), typeof(AudioSource), typeof(CameraController)).GetComponent<CameraController>();
        scroll scroller = Host.Make("Sky", camera.transform, typeof(SpriteRenderer), typeof(scroll)).GetComponent<scroll>();
        // renderer and speed are parallel arrays: one renderer, scrolling at 0.02.
        scroller.renderer = new Renderer[] { scroller.GetComponent<SpriteRenderer>() };
        scroller.speed = new float[] { 0.02f };
        camera.spritesToColor = new SpriteRenderer[] { scroller.GetComponent<SpriteRenderer>() };
        // The array is empty rather than null: there is nothing to hide.
        camera.objectsToHide = new GameObject[0];
        camera.sunSprite = Host.Add<SpriteRenderer>("Sun", camera.transform);
        // Bounds is a 6 by 3 box on the background's root, disabled, and handed to the camera.
        camera.Bounds = root.AddComponent<BoxCollider2D>();
        camera.Bounds.size = new Vector2(6f, 3f);
        camera.Bounds.enabled = false;
        return root;
    }

    static void Missile(string name, float speed)
    {
        GameObject go = Prefabs.Make(name, typeof(Missile));
        go.GetComponent<Missile>().missileSpeed = speed;
        // Only a moving missile gets a 0.3 by 0.3 collider; speed 0 leaves the prefab with none.
        if (speed > 0) go.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        Host.Make("Sprite", go.transform, typeof(SpriteRenderer));
        Resources.AddPrefab("Spells/Spells/" + name, go);
    }

    static void Explosion(string name)
    {
        GameObject go = Prefabs.Make(name, typeof(QuickAnimation));
        // Every explosion plays "explode" when it shows and calls kill at 0.5 s, the clip's end.
        Animate(go, Clip("explode", 0.5f, "kill", 0.5f));
        Resources.AddPrefab("Spells/Explosions/" + name, go);
    }

    static GameObject Splash(string name, GameObject particle, bool explosion)
    {
        SplashEffect splash = Prefabs.Make(name, typeof(SplashEffect)).GetComponent<SplashEffect>();
        splash.particleObject = particle;
        splash.maxParticles = 4;
        splash.timeToLive = 0.4f;
        splash.generationTime = 0.2f;
        // true sets isExplosion and liveOnce together; every splash gets 4 particles, a timeToLive
        // of 0.4 s and a generationTime of 0.2 s.
        splash.isExplosion = splash.liveOnce = explosion;
        splash.explosionMagnitude = 1f;
        return splash.gameObject;
    }

    // The clip an object plays whenever it shows (its Animator's default state).
    public static void Animate(GameObject go, AnimationClip clip)
    {
        go.AddComponent<Animator>().runtimeAnimatorController = Controller(clip);
        // DefaultState fires the clip's name as a trigger, so the trigger and the clip name stay
        // the same.
        go.AddComponent<DefaultState>().clip = clip.name;
    }

    public static RuntimeAnimatorController Controller(params AnimationClip[] clips)
    {
        return new RuntimeAnimatorController { animationClips = clips };
    }

    // A clip with its events: function name, time, function name, time, …
    public static AnimationClip Clip(string name, float length, params object[] events)
    {
        AnimationClip clip = new AnimationClip { name = name, length = length };
        // The events must come in complete name–time pairs; times must be float values such as
        // 0.5f, since a boxed int does not unbox to float.
        for (int i = 0; i < events.Length; i += 2)
            clip.AddEvent(new AnimationEvent { functionName = (string)events[i], time = (float)events[i + 1] });
        return clip;
    }
}

// Unity's Animator enters its default state when its object is enabled; the stand-in's Animator plays a clip only when
// triggered, so this starts the default clip of the objects whose animation runs by itself (floating text, explosions).
public class DefaultState : MonoBehaviour
{
    /// <summary>
    /// This is the trigger name; Animate sets it to the clip's name.
    /// </summary>
    public string clip;

    /// <summary>
    /// This runs on every enable, so each copy that shows, and each re-show, starts the clip again.
    /// </summary>
    void OnEnable() { GetComponent<Animator>().SetTrigger(clip); }
}
