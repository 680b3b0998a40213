using System;
using UnityEngine;

// The start: loads scene 0 and reads one command a line until the input ends or the game quits.
Host.Start();
string line;
while (!Engine.Quit && (line = Console.ReadLine()) != null)
    Host.Do(line);
