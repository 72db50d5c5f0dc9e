// The start: loads the main menu, then reads one command a line (see README.md) and prints what
// the game shows after each. Settings are saved at the end, as the engine does on quit.
using System;
using UnityEngine;

Game.Start();
Console.WriteLine(Game.Do("show"));
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
    Console.WriteLine(Game.Do(line));
PlayerPrefs.Save();
