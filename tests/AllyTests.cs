using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class AllyTests
{
    /// <summary>
    /// Shared command tail appended after the opening commands of several tests.
    /// </summary>
    const string MeleeRight = "plant,move 1 0,place,move 0 0";

    [Fact]
    public void MeleeHitsEnemiesInsideAtItsCadenceWithSpikesAndDust()
    {
        Play.Level1(("root,wait 1,unroot," + MeleeRight).Split(','));
        Play.Until(() => RuntimeManager.Played.Contains("event:/Foley/MeleePlant"));
        var valiant = Play.Tagged("Enemy").Single();
        Assert.Equal(2, Play.Life(valiant));
        Assert.True(Play.Named("Melee(Clone)").transform.GetChild(0).GetChild(0).GetComponent<Animator>().GetBool("SpikesUp"));
        var dust = Play.Named("Dust(Clone)");
        Assert.True(dust);
        // Life stays 2 after 0.9 s and drops to 1 by 1.1 s, so the next hit lands between them;
        // the dust clone is gone by then.
        Play.Do("wait 0.9");
        Assert.Equal(2, Play.Life(valiant));
        Play.Do("wait 0.2");
        Assert.Equal(1, Play.Life(valiant));
        Assert.False(dust);
    }

    [Fact]
    public void DandelionShootsTheEnemyInSightAndMissesVanishAfter3Seconds()
    {
        // Planted once the enemy stands at the tower, so the first shot hits.
        Play.Level1("root", "wait 1.5", "unroot", "wait 6.5", "next", "plant", "move 1 0", "place", "move 0 0", "wait 0.1");
        Assert.Contains("event:/Foley/GrowPlant", RuntimeManager.Played);
        Play.Until(() => RuntimeManager.Played.Contains("event:/Foley/PlantShoot"));
        var valiant = Play.Tagged("Enemy").Single();
        GameObject projectile = Play.Named("Projectile(Clone)"), fake = Play.Named("FakeAttack(Clone)");
        Assert.True(fake);
        Play.Until(() => !projectile);
        Assert.Equal(2, Play.Life(valiant));
        Play.Do("wait 0.02");
        Assert.False(fake);

        // Shots at the dead enemy, whose collider is off, fly on and vanish.
        Play.Until(() => Play.Life(valiant) <= 0);
        Play.Until(() => Play.Named("Projectile(Clone)") != projectile);
        projectile = Play.Named("Projectile(Clone)");
        float shot = Time.time;
        // The && makes the click on Close1 run only in a poll where show lists TutorialPanel1.
        Play.Until(() => !projectile || Play.Do("show").Contains("TutorialPanel1") && Play.Do("click Close1") == null);
        // The missed shot must vanish about 3 s after it was first seen, within 0.1 s either way.
        Assert.InRange(Time.time - shot, 2.9f, 3.1f);
        Assert.Single(Play.Tagged("Untagged"), g => g.name == "FakeAttack(Clone)");
    }

    [Fact]
    public void FloorSlowsTheEnemiesOnItAndHitsAtItsCadence()
    {
        Play.Level1(("root,wait 1,unroot,prev," + MeleeRight).Split(','));
        Play.Until(() => Play.Tagged("Enemy").Any(e => Play.Life(e) < 3));
        var valiant = Play.Tagged("Enemy").Single();
        var agent = valiant.GetComponent<NavMeshAgent>();
        // Speed reads 0.5 while the floor plant holds the enemy, and 1 again once the enemy has
        // died.
        Assert.Equal(0.5f, agent.speed);
        Play.Do("wait 0.4");
        Assert.Equal(2, Play.Life(valiant));
        Play.Do("wait 0.2");
        Assert.Equal(1, Play.Life(valiant));
        Play.Until(() => Play.Life(valiant) <= 0);
        Play.Do("wait 0.02");
        Assert.Equal(1, agent.speed);
    }

    [Fact]
    public void HitPlantsCountAsAttackedFor2SecondsAndDieAtZero()
    {
        Play.Level1(("root,wait 1,unroot," + MeleeRight).Split(','));
        var melee = Play.Tagged("Plant").Single();
        var ally = melee.GetComponentInChildren<BaseAlly>();
        melee.GetComponentInChildren<TargetBase>().NotifySwing();
        Play.Do("wait 1.9");
        Assert.True(ally.IsBeingAttacked);
        Play.Do("wait 0.2");
        Assert.False(ally.IsBeingAttacked);

        melee.GetComponentInChildren<TargetBase>().NotifySwing(2);
        Assert.True(melee.GetComponent<Animator>().GetBool("Death"));
        // Death is flagged on the second swing; the plant still exists after 0.98 s and is gone
        // after 1 s.
        Play.Do("wait 0.98");
        Assert.True(melee);
        Play.Do("wait 0.02");
        Assert.False(melee);
    }

    [Fact]
    public void QueenCorrosionHitsEveryPlantInRangeAtItsCadence()
    {
        Play.Menu();
        PlayerPrefs.SetInt("LastLevelUnlocked", 2);
        Play.Do(("click Levels,click Level2,root,wait 1.5,unroot," + MeleeRight + ",prev,plant,move 0 1,place,move 0 0").Split(','));
        GameObject melee = Play.Named("Melee(Clone)"), floor = Play.Named("Floor(Clone)");
        // The first corrosion that reaches the floor plant hits the melee one too.
        float meleeLife = 3;
        // The right operand stores the melee life on each poll where the floor plant is still
        // whole. On the poll where the floor drops below 3, || skips it, so meleeLife keeps the
        // value from just before that hit, and the next assert shows the melee plant lost life in
        // the same step.
        Play.Until(() => Play.Life(floor) < 3 || (meleeLife = Play.Life(melee)) < 0);
        Assert.True(Play.Life(melee) < meleeLife);
        Play.Do("wait 0.9");
        Assert.Equal(2, Play.Life(floor));
        Play.Do("wait 0.2");
        Assert.Equal(1, Play.Life(floor));
    }
}
