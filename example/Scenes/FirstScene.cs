// The first scene: the title with its start button, which shows the load text and loads the Gladiators scene.
using UnityEngine;

public static class FirstSceneBuilder
{
    public static void Build()
    {
        GameObject canvas = Host.Root("Canvas");
        InitialLoadScreen screen = Host.Add<InitialLoadScreen>("InitialLoadScreen", canvas.transform);
        Host.Label("Title", canvas.transform, "Gladiators");
        screen.loadText = Host.Label("LoadText", canvas.transform, "Loading...").gameObject;
        screen.loadText.SetActive(false);
        Host.Button("Start", canvas.transform, screen.showLoad).onClick.AddListener(screen.loadGame);
    }
}
