// Does the Unity engine's host part on the console: one line of standard input a frame of 0.02 s.
// A line holds keys pressed down in that frame (W, S, Space) and buttons clicked in it (the name of
// a public method of a behaviour in the loaded scene), or just a number N to run N frames with no
// input. The view is printed after each line.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

Engine.sceneBuilder = Scenes.Build;
SceneManager.LoadScene(0);
Engine.Frame(Scenes.frameTime);
Console.WriteLine(Scenes.View());
string line;
while (Engine.running && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 1 && int.TryParse(words[0], out var frames))
    {
        for (var i = 0; i < frames; i++)
        {
            Engine.Frame(Scenes.frameTime);
        }
    }
    else
    {
        var keys = new List<KeyCode>();
        foreach (var word in words)
        {
            if (Enum.TryParse(word, out KeyCode key) && Enum.IsDefined(key))
            {
                keys.Add(key);
            }
            else if (!Scenes.Click(word))
            {
                Console.WriteLine($"unknown input: {word}");
            }
        }
        if (!Engine.running)
        {
            break;
        }
        Engine.Frame(Scenes.frameTime, keys.ToArray());
    }
    Console.WriteLine(Scenes.View());
}
