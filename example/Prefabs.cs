// The prefabs and animation clips of the built game, made once: prefabs sit under an inactive holder that no scene
// load destroys, so they never wake, and Instantiate makes live copies of them.
using UnityEngine;

public static class Prefabs
{
    public static Transform Holder;

    public static void Build()
    {
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        Object.DontDestroyOnLoad(holder);
        Holder = holder.transform;
        InventoryParts.BuildPrefabs();
        BattlePrefabs.Build();
        BossPrefabs.Build();
        GladiatorsScene.BuildPrefabs();
        PalaceScene.BuildPrefabs();
    }

    public static GameObject Make(string name, params System.Type[] components)
    {
        return Host.Make(name, Holder, components);
    }
}
