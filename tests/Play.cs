using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example as a player types into it.</summary>
static class Play
{
    /// <summary>A new run on a fresh save, then the commands; gives the last line shown.</summary>
    public static string Menu(params string[] commands)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "tower-defence-tests.txt"));
        PlayerPrefs.DeleteAll();
        Game.Start();
        return Do(commands);
    }

    /// <summary>Level1 from the menu, its first tutorial panel closed.</summary>
    public static string Level1(params string[] commands)
    {
        Menu("key return", "wait 1", "click Close0", "wait 0.5");
        return Do(commands);
    }

    public static string Do(params string[] commands) => commands.Aggregate(Game.Show(), (line, command) => Game.Do(command));

    public static GameObject[] Tagged(string tag) => Game.OnScreen().Where(g => g.tag == tag).ToArray();

    public static GameObject Named(string name) => SceneManager.GetActiveScene().GetRootGameObjects().LastOrDefault(g => g.name == name);

    /// <summary>Lets frames run until the condition holds, at most 20 s.</summary>
    public static void Until(Func<bool> condition)
    {
        for (int frame = 0; frame < 1000 && !condition(); frame++) Do("wait 0.02");
        Assert.True(condition());
    }

    public static float Life(GameObject g) => g.GetComponentInChildren<TargetWithLife>().Life;

    public static void ShootEnemies()
    {
        foreach (var enemy in Tagged("Enemy")) enemy.GetComponent<TargetBase>().NotifyShot(99);
    }

    /// <summary>Runs the seconds frame by frame; gives each new enemy with where it appeared.</summary>
    public static string[] Spawned(float seconds)
    {
        var seen = Tagged("Enemy").ToHashSet();
        var spawned = new System.Collections.Generic.List<string>();
        for (int frame = 0; frame < seconds * 50; frame++)
        {
            Do("wait 0.02");
            spawned.AddRange(Tagged("Enemy").Where(seen.Add).Select(e => e.name.Replace("(Clone)", " ") + (Vector2)e.transform.position));
        }
        return spawned.ToArray();
    }
}
