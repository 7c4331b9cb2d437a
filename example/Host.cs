// The host: does what Unity's player does for the built game — builds the scene that is loaded, runs frames, taps buttons
// and reads the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const float Frame = 1f / 60f;
    public const string FirstScene = "Start";
    static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>
    {
        { FirstScene, FirstSceneBuilder.Build },
        { "Gladiators", GladiatorsScene.Build },
        { "Palace", PalaceScene.Build },
        { "BattleScene", BattleSceneBuilder.Build },
    };
    static readonly List<GameObject> roots = new List<GameObject>();
    static bool started;

    // Starts the game at its first scene, as Unity's player does.
    public static void Start()
    {
        if (!started)
        {
            started = true;
            SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
            Prefabs.Build();
        }
        SceneManager.LoadScene(FirstScene);
        Run(Frame);
    }

    static void Build(string sceneName)
    {
        roots.Clear();
        if (scenes.TryGetValue(sceneName, out System.Action build)) build();
        else Debug.LogError("The host has no scene named " + sceneName);
        foreach (GameObject root in roots.ToArray()) root.SetActive(true);
    }

    // Lets the given seconds pass, a frame at a time.
    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f; t += Frame) Time.Step(Frame);
    }

    public static IEnumerable<GameObject> Visible()
    {
        List<GameObject> shown = new List<GameObject>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) if (t.parent == null) Walk(t, shown);
        return shown;
    }

    static void Walk(Transform t, List<GameObject> shown)
    {
        if (!t.gameObject.activeSelf) return;
        shown.Add(t.gameObject);
        foreach (Transform child in t) Walk(child, shown);
    }

    // The buttons a player can tap: enabled, interactable, their own graphic catches the touch, and drawn after the last
    // overlay shown (a shown overlay catches every tap on what is drawn before it, as Unity's top-most raycast target).
    static IEnumerable<GameObject> Tappable()
    {
        List<GameObject> shown = Visible().ToList();
        int top = shown.FindLastIndex(go => go.GetComponent<Overlay>() != null);
        return shown.Skip(top + 1).Where(go =>
        {
            Button b = go.GetComponent<Button>();
            Graphic g = go.GetComponent<Graphic>();
            return b != null && b.enabled && b.IsInteractable() && (g == null || g.raycastTarget);
        });
    }

    public static Button FindButton(string name)
    {
        GameObject go = Tappable().FirstOrDefault(v => v.name == name);
        return go == null ? null : go.GetComponent<Button>();
    }

    // A player's tap on the named button: press, click, release; then the frames of half a second run.
    public static bool Tap(string name)
    {
        Button b = FindButton(name);
        if (b == null) return false;
        b.SendMessage("OnPointerDown", new PointerEventData());
        b.onClick.Invoke();
        b.SendMessage("OnPointerUp", new PointerEventData());
        Run(0.5f);
        return true;
    }

    // A long press: the button is held for the given seconds before it is let go.
    public static bool Hold(string name, float seconds)
    {
        Button b = FindButton(name);
        if (b == null) return false;
        b.SendMessage("OnPointerDown", new PointerEventData());
        Run(seconds);
        b.SendMessage("OnPointerUp", new PointerEventData());
        Run(0.5f);
        return true;
    }

    // The texts on screen: each enabled Text of a visible object that says something.
    static IEnumerable<Text> Shown()
    {
        return Visible().Select(go => go.GetComponent<Text>()).Where(t => t != null && t.enabled && !string.IsNullOrEmpty(t.text));
    }

    public static List<string> Texts() { return Shown().Select(t => t.text).ToList(); }

    public static List<string> Buttons() { return Tappable().Select(go => go.name).Distinct().ToList(); }

    public static string Screen()
    {
        StringBuilder s = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        foreach (Text t in Shown()) s.Append(t.name + ": " + t.text.Replace("\n", " / ")).Append('\n');
        s.Append("[buttons] ").Append(string.Join(", ", Buttons())).Append('\n');
        return s.ToString();
    }

    // Scene building: objects are made inactive, wired, then activated when the whole scene stands.
    public static GameObject Root(string name, params Type[] components)
    {
        GameObject go = Make(name, null, components);
        roots.Add(go);
        return go;
    }

    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, Array.FindAll(components, t => typeof(Transform).IsAssignableFrom(t)));
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) go.AddComponent(t);
        if (parent != null) go.SetActive(true);
        return go;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        Button b = Add<Button>(name, parent);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }
}

// The host's mark for an overlay that covers the screen while it is shown (the arena's dim block and its menus).
public class Overlay : MonoBehaviour { }
