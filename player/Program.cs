// The game's start: loads "Splash", then runs typed commands until the input ends.
using System;
using UnityEngine;

Scenes.Register();
Application.LoadLevel("Splash");
for (string line; (line = Console.ReadLine()) != null;)
	Commands.Run(line);
Engine.Quit();
