// The start: loads the scene and hands stdin to the console until "quit" or the end of input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        var console = new GameConsole(Console.Out);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (!console.Execute(line)) break;
        }
        EngineLoop.Unload();
    }
}
