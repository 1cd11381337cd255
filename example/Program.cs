using System;
using UnityEngine;

// Starts the game as Unity would: scene 0 first, then one command a line from standard input.
Scenes.Start();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    if (line.Trim() == "") continue;
    try
    {
        Host.Do(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}
if (!Engine.quit) Application.Quit();
