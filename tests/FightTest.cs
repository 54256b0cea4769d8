/*
 * Base class for the fight tests. Its constructor clears the engine, gives
 * Application.persistentDataPath a fresh temporary folder and starts the game, leaving Fight and
 * Group set for the test. Helpers step time in 0.02-second frames and build cases, bullets, walls
 * and rocks. Parallel runs are turned off because Engine and its object list are static and shared
 * by every test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene, with a save folder of its own, in the fight that GameStart
/// builds.
/// </summary>
public abstract class FightTest
{
    /// <summary>
    /// Set by StartGame and replaced each time it runs.
    /// </summary>
    protected MainGameplay      Fight;
    protected HeroGroupView     Group;

    protected FightTest()
    {
        Engine.Reset();
        // A new GUID per test keeps save files from one test away from every other test.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "boardfight-" + Guid.NewGuid());
        StartGame();
    }

    protected void StartGame()
    {
        new GameObject("GameStart").AddComponent<GameStart>();
        Fight = MainGameplay.Instance;
        // All three heroes share the first hero's group.
        Group = Fight.PlayerUnits[0].GetGroup();
    }

    protected static void Run(float seconds)
    {
        // The frame count is seconds / 0.02 rounded. Run(4.9f) steps 245 frames, and Run(0.14f)
        // steps 7.
        for (int frame = 0; frame < Math.Round(seconds / 0.02f); frame++)
        {
            Engine.Step(0.02f);
        }
    }

    protected BoardCase Case(int x, int y)
    {
        return Fight.Board.GetCaseAt(x, y);
    }

    protected int[] Lives()
    {
        return Fight.PlayerUnits.Select(heroView => heroView.Life).ToArray();
    }

    protected static GameObject[] Named(string name)
    {
        // Matches whole names only, across every object the engine tracks.
        return Engine.s_objects.Where(gameObject => gameObject.name == name).ToArray();
    }

    protected static T Bullet<T>(Vector3 position, int damage) where T : BulletBase, new()
    {
        GameObject gameObject = new GameObject(typeof(T).Name);
        gameObject.transform.position = position;
        gameObject.AddComponent<Collider2D>();
        // Every bullet gets a collider and a sprite renderer, so tests that need other components
        // add them afterwards.
        T bullet = gameObject.AddComponent<T>();
        bullet.SpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        bullet.Damage = damage;
        return bullet;
    }

    protected static GameObject Wall(Vector3 position)
    {
        GameObject wall = new GameObject("Wall");
        wall.transform.position = position;
        wall.AddComponent<Collider2D>();
        return wall;
    }

    protected static RockBoardItem Rock(BoardCase boardCase)
    {
        RockBoardItem rock = new GameObject("Rock").AddComponent<RockBoardItem>();
        // ActorView and Collider are set before Initialize, which hides the rock and disables its
        // collider.
        rock.ActorView = rock.gameObject.AddComponent<ActorViewStandAlone>();
        rock.Collider = rock.gameObject.AddComponent<Collider2D>();
        rock.Initialize(boardCase);
        return rock;
    }
}
