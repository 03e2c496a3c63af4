// The start: what Unity does with the first scene. It puts an object with GameStarter in the world
// and runs one frame per line of standard input, the line naming the keys held in that frame
// (KeyCode names, spaces between; an empty line, none). It ends at the end of input or when the
// game quits.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        new GameObject("GameStarter").AddComponent<GameStarter>();
        Debug.Log("Game manager up: " + GMBase.InstanceBase.name);

        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Input.Hold(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                .Select(key => (KeyCode)Enum.Parse(typeof(KeyCode), key, true)).ToArray());
            Engine.Frame();
        }
    }
}
