// What the Unity scene and prefab files would hold, built as far as the game's code needs it.
using UnityEngine;

public static class Scene
{
    public static void Load(int seed = 1)
    {
        Random.InitState(seed);
        EngineLoop.BeginLoad();
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        EngineLoop.EndLoad();
    }

    public static void Unload()
    {
        EngineLoop.Unload();
    }
}
