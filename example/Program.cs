// Plays the engine's part: starts the game, runs two seconds of frames, then quits.
using System;
using UnityEngine;

new GameObject("GameStart").AddComponent<GameStart>();
for (int frame = 0; frame < 100; frame++)
{
    Engine.Step(0.02f);
}
Application.Quit();
Console.WriteLine("Time played: " + PlayerGameplay.Instance.TimePlayed + " s");
