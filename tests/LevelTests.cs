/*
 * Drives whole levels through the Play helper, which feeds text commands to the game and returns
 * its status line. The tests check the round waves and music layers, how enemies pick and attack
 * targets, tower damage and reloading, pausing, tutorial panels and navmesh rebuilding. Each test
 * starts a fresh run on a cleared save through Play.Level1 or Play.Menu. Test parallelization is
 * turned off for the assembly, so the shared singletons and scenes are driven by one test at a
 * time. Assertions read either the returned line or live objects found by tag.
 */
using System.Linq;
using FMODUnity;
using NavMeshPlus.Components;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void RoundsSpawnTheirWavesAndPlayTheLayersThenTheNextLevelThenTheMenu()
    {
        Play.Level1();
        // Spawned runs seconds × 50 frames of 0.02 s each, so 2.6 s is 130 frames. It reports only
        // enemies not seen before, each as its name plus the position where it appeared.
        Assert.Equal(new[] { "Valiant (7, 0)" }, Play.Spawned(2.6f));
        Assert.Contains("Ronda=EnRonda UnmuteTrack2=0 UnmuteTrack3=0", Play.Do("show"));
        // Every tagged enemy takes 99 damage, which clears the wave so that the wait after it ends
        // the round.
        Play.ShootEnemies();
        // By 3.1 s after the wave is cleared, the round is at rest and its tutorial panel must be
        // closed with Close1 before the next wave comes.
        Assert.Contains("Ronda=Reposo", Play.Do("wait 3.1", "click Close1"));
        Assert.Equal(new[] { "Runner (0, 5)", "Guardian (-7, 0)" }, Play.Spawned(4.2f));
        // The second round unmutes the second music layer; the third round unmutes the third.
        Assert.Contains("Ronda=EnRonda UnmuteTrack2=1 UnmuteTrack3=0", Play.Do("show"));
        Play.ShootEnemies();
        Play.Do("wait 3.1");
        Assert.Equal(new[] { "Valiant (0, -5)", "Runner (7, 0)" }, Play.Spawned(4.2f));
        Assert.Contains("UnmuteTrack3=1", Play.Do("show"));
        Play.ShootEnemies();
        int finished = 0;
        // The listener is added only after the third wave is shot, so the count covers just the
        // end of Level1's last round.
        RoundsManager.instance.AllRoundsFinished.AddListener(() => finished++);

        // 7.9 s after the last wave, the game is still in Level1 and the event has fired once. The
        // next 0.3 s loads Level2, with LastLevelUnlocked saved as 2.
        Assert.StartsWith("[Level1", Play.Do("wait 7.9"));
        Assert.Equal(1, finished);
        Assert.StartsWith("[Level2", Play.Do("wait 0.3"));
        Assert.Equal(2, PlayerPrefs.GetInt("LastLevelUnlocked", 1));
        // Level2 also gives three rounds here, each cleared the same way, and finishing them
        // returns to the main menu.
        for (int round = 0; round < 3; round++)
        {
            Assert.NotEmpty(Play.Spawned(4.2f));
            Play.ShootEnemies();
            Play.Do("wait 3.1");
        }
        Assert.StartsWith("[MainMenu", Play.Do("wait 5.2"));
    }

    [Fact]
    public void EnemiesWalkToTheTowerTurnToPlantsInSightAttackAndDie()
    {
        // After 1 s of rooting, a Melee is placed one cell to the right of the player. The Valiant
        // that then spawns heads first for TowerRight.
        Play.Level1("root", "wait 1", "unroot", "plant", "move 1 0", "place", "move 0 0", "wait 2");
        var valiant = Play.Tagged("Enemy").Single();
        var goal = valiant.GetComponent<NavigateToTransform>();
        Assert.Equal("TowerRight", goal.transformGoTo.name);
        Play.Do("wait 3.5");
        // Once the plant is in its sight, the enemy's goal becomes the plant itself.
        Assert.Equal("Melee(Clone)", goal.transformGoTo.name);
        Play.Do("wait 2");
        // The enemy's attack has taken the plant from 3 life to 2.
        Assert.Equal(2, Play.Life(Play.Tagged("Plant").Single()));

        // The spikes kill it: it hides at once and is gone 3 s later.
        while (valiant.GetComponentInChildren<SpriteRenderer>().enabled) Play.Do("wait 0.02");
        Assert.Equal(0, Play.Life(valiant));
        // Life is already 0 while the object still exists. The checks at 2.9 s and 3.1 s bracket
        // the 3 s delay before it is destroyed, since a destroyed Unity object converts to false.
        Play.Do("wait 2.9");
        Assert.True(valiant);
        Play.Do("wait 0.2");
        Assert.False(valiant);
    }

    [Fact]
    public void RunnerAtTheTowerHitsTheTowerNotAPlantOutOfReach()
    {
        Play.Level1("root", "wait 2", "unroot", "wait 2");
        Play.ShootEnemies();
        Play.Do("wait 3.1", "click Close1", "move 1 0", "wait 0.4", "move 0 0", "wait 5.1");
        // The melee plant stands 2.5 units from the Runner at the tower: in its sight, out of reach.
        Play.Do("move 0 1", "wait 0.44", "move 0 0", "plant", "move 0 1", "place", "move 0 -1", "wait 0.44", "move 0 0");
        var melee = Play.Tagged("Plant").Single();
        // A tower bar of 0.60 shows the Runner struck the tower, while the plant keeps its full
        // life of 3.
        Assert.Contains("tower 0.60", Play.Do("wait 3"));
        Assert.Equal(3, Play.Life(melee));
    }

    [Fact]
    public void GuardianKeepsToTheTower()
    {
        // From the default Melee, prev selects Floor, which is placed one cell left of the player.
        // The Guardian from the second round must stay within 3 units of it yet keep TowerLeft as
        // its goal.
        Play.Level1("root", "wait 2", "unroot", "prev", "plant", "move -1 0", "place", "move 0 0", "wait 3");
        Play.ShootEnemies();
        Play.Do("wait 3.1", "click Close1", "wait 4.1");
        var guardian = Play.Tagged("Enemy").Single(e => e.name == "Guardian(Clone)");
        Play.Do("wait 5");
        Assert.InRange(Vector2.Distance(guardian.transform.position, Play.Tagged("Plant").Single().transform.position), 0, 3);
        Assert.Equal("TowerLeft", guardian.GetComponent<NavigateToTransform>().transformGoTo.name);
    }

    [Fact]
    public void TowerDamageLowersItsBarAndAtZeroTheLevelReloads()
    {
        // With the player stepped aside, the first Valiant reaches the tower within 10 s. The bar
        // reads 0.70, which is 7 life of 10.
        Assert.Contains("tower 0.70", Play.Level1("move -1 0", "wait 0.5", "move 0 0", "wait 10"));
        var tower = Play.Tagged("Tower").Single();
        Assert.Equal(7, Play.Life(tower));
        // Frames run until the tower object is destroyed. The very next frame already shows a
        // reloaded Level1 with a full bar and its first tutorial panel.
        Play.Until(() => !tower);
        string line = Play.Do("wait 0.02");
        Assert.Contains("[Level1", line);
        Assert.Contains("tower 1.00", line);
        Assert.Contains("panels TutorialPanel0", line);
    }

    [Fact]
    public void PauseStopsTimeAndBlocksActionsUntilHalfASecondAfterResume()
    {
        // Pause stops time, so a full second of rooting gathers no mana.
        string line = Play.Level1("click Pause", "root", "wait 1");
        Assert.Contains("paused] | player (0, -1.75) | mana 0.00", line);
        Assert.Contains("panels PausePanel,PausePanel2 |", line);
        // For 0.5 s after Resume, root is ignored and mana stays at 0. The root after that gathers
        // 0.13 in 0.5 s.
        line = Play.Do("click Resume", "root", "wait 0.5");
        Assert.Contains("mana 0.00", line);
        Assert.Contains("panels  |", line);
        Assert.Contains("mana 0.13", Play.Do("root", "wait 0.5"));
        Assert.Contains("panels TutorialPanel0", Play.Do("unroot", "click Pause", "click Reload", "wait 0.02"));
    }

    [Fact]
    public void TutorialPanelsShowAtTheStartAndAfterEachRoundAndPause()
    {
        // Return on the menu loads Level1 one second later, and its opening panel keeps time
        // stopped.
        string line = Play.Menu("key return", "wait 1", "root", "wait 1");
        Assert.Contains("paused] | player (0, -1.75) | mana 0.00", line);
        Assert.Contains("panels TutorialPanel0 |", line);
        // Closing the panel also blocks actions for 0.5 s, after which 1 s of rooting yields 0.27.
        Assert.Contains("mana 0.27", Play.Do("click Close0", "wait 0.5", "root", "wait 1"));
        Play.Do("unroot", "wait 2");
        Play.ShootEnemies();
        // Once the first round is cleared, the next tutorial panel pauses the game again.
        line = Play.Do("wait 3.1");
        Assert.Contains("paused]", line);
        Assert.Contains("panels TutorialPanel1 |", line);
    }

    [Fact]
    public void NavmeshIsRebuiltAboutOnceASecond()
    {
        Play.Level1();
        var surface = Object.FindObjectOfType<NavMeshSurface>();
        // The count is read once Level1 is running, so a 3.1 s wait must add exactly three
        // rebuilds.
        int before = surface.rebuilds;
        Play.Do("wait 3.1");
        Assert.Equal(before + 3, surface.rebuilds);
    }
}
