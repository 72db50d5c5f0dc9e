/*
 * Checks the player's controls in Level1. These cover walking with the sprite flip, footsteps and
 * a following camera, and rooting to gather mana. They also cover choosing, previewing, placing
 * and paying for plants, the attack and its cooldown, dropping the carried item, and the bar's
 * fill scale. Each test starts from Play.Level1 and reads the status line from Play.Do or the
 * player's components.
 */
using System.Linq;
using FMODUnity;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void MoveWalksFlipsAndStepsAndTheCameraFollows()
    {
        // From x = 0, half a second of walking right reaches x = 3.12, with flipX set while facing
        // right.
        Assert.Contains("player (3.12, -1.75)", Play.Level1("move 1 0", "wait 0.5"));
        var player = CharacterController2D.instance;
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1, player.GetComponent<Animator>().GetFloat("Velocity"));
        Assert.Contains("event:/Foley/Footstep", RuntimeManager.Played);
        // The camera trails the player, so it sits between 2 and 3.1 while the player is at 3.12.
        Assert.InRange(Camera.main.transform.position.x, 2f, 3.1f);
        Play.Do("move -1 0", "wait 0.1");
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void RootingGathersManaUpToTheMaximum()
    {
        // 1.98 s of rooting fills 0.53 of the bar, and the energy particles emit only while the
        // player is rooted.
        Assert.Contains("mana 0.53", Play.Level1("root", "wait 1.98"));
        var energy = CharacterController2D.instance.GetComponentInChildren<ParticleSystem>();
        Assert.True(energy.enableEmission);
        // Mana stops at 1.00, and unrooting does not drain it.
        Assert.Contains("mana 1.00", Play.Do("wait 5"));
        Assert.Contains("mana 1.00", Play.Do("unroot", "wait 1"));
        Assert.False(energy.enableEmission);

        // Rooting while planting cancels the planting.
        Assert.Contains("preview", Play.Do("plant"));
        string line = Play.Do("root", "place");
        Assert.DoesNotContain("preview", line);
        Assert.DoesNotContain("Melee (", line);
    }

    [Fact]
    public void NextAndPrevWrapThroughThePlants()
    {
        // Starting on Melee, next gives Dandelion, prev returns to Melee, prev again gives Floor,
        // and next from Floor gives Melee. The * marks the selected entry.
        Assert.Contains("options red,red,*red | preview Melee", Play.Level1("plant"));
        Assert.Contains("options red,*red,red | preview Dandelion", Play.Do("next"));
        Assert.Contains("options red,red,*red | preview Melee", Play.Do("prev"));
        Assert.Contains("options *red,red,red | preview Floor", Play.Do("prev"));
        Assert.Contains("options red,red,*red | preview Melee", Play.Do("next"));
        // Floor costs 1, Melee 2, Dandelion 3: those above the mana show red.
        Assert.Contains("options white,red,*white", Play.Do("place", "root", "wait 1.1", "unroot"));
    }

    [Fact]
    public void PlantPlacesTheChosenPlantOneCellAwayAndPays()
    {
        Play.Level1("root", "wait 4", "unroot");
        // The preview sits one cell from the player in the direction moved: from (0, -1.75),
        // moving right gives (1, -1.75).
        Assert.Contains("preview Melee at (1, -1.75)", Play.Do("plant", "move 1 0"));
        string line = Play.Do("place", "move 0 0");
        Assert.Contains("Melee (1, -1.75) life 3", line);
        // The placed Melee starts with life 3, and paying for it leaves the bar at 0.73.
        Assert.Contains("mana 0.73", line);

        // The mouse aims from the player toward the cursor: up is the cell above.
        Assert.Contains("Floor (0, -1.25)", Play.Do("prev", "aim 640 600", "plant mouse", "place"));
    }

    [Fact]
    public void PlacementIsRefusedOnAnOccupiedCellAndShortOfMana()
    {
        Play.Level1("root", "wait 2", "unroot", "plant", "move 1 0", "place", "move 0 0");
        // A second place on the same cell is refused: one plant remains and the mana stays at
        // 0.27.
        string line = Play.Do("plant", "move 1 0", "place", "move 0 0");
        Assert.Single(Play.Tagged("Plant"));
        Assert.Contains("mana 0.27", line);

        // Short of mana: the NoMana voice, at most once a second.
        Play.Do("next", "plant", "move -1 0", "place", "move 0 0", "plant", "place");
        Assert.Single(RuntimeManager.Played, "event:/Voice/NoMana");
        Assert.Single(Play.Tagged("Plant"));
        // A second later the voice may play again.
        Play.Do("wait 1", "plant", "place");
        Assert.Equal(2, RuntimeManager.Played.Count(p => p == "event:/Voice/NoMana"));
    }

    [Fact]
    public void AttackCostsManaStartsTheCooldownAndHitsEnemiesNear()
    {
        // Brief rooting gathers mana, then the player steps up and waits 7.5 s for the Valiant to
        // come near.
        Play.Level1("root", "wait 0.6", "unroot", "move 0 1", "wait 0.2", "move 0 0", "wait 7.5");
        var valiant = Play.Tagged("Enemy").Single();
        // The attack leaves the Valiant at 2.5 life and its agent's speed at 0.2.
        Assert.Contains("cooldown 0.01", Play.Do("attack"));
        Assert.Equal(2.5f, Play.Life(valiant));
        Assert.Equal(0.2f, valiant.GetComponent<UnityEngine.AI.NavMeshAgent>().speed, 3);

        // During the cooldown nothing; after it, short of mana, the NoMana voice.
        Play.Do("attack");
        // Jaah plays once, because the attack during the cooldown is ignored entirely.
        Assert.Single(RuntimeManager.Played, "event:/Voice/Jaah");
        Assert.Equal(2.5f, Play.Life(valiant));
        // 3 s later the cooldown reads 1.00, but with too little mana the attack only plays
        // NoMana.
        Assert.Contains("cooldown 1.00", Play.Do("wait 3"));
        Play.Do("attack");
        Assert.Contains("event:/Voice/NoMana", RuntimeManager.Played);
        Assert.Equal(2.5f, Play.Life(valiant));
    }

    [Fact]
    public void PickDropsTheCarriedItem()
    {
        // Level1 starts with the player carrying a Seed, and pick drops it.
        Assert.Contains("carrying Seed", Play.Level1());
        Assert.Contains("carrying nothing", Play.Do("pick"));
    }

    [Fact]
    public void BarStartsEmptyAndResizesToCurOverMax()
    {
        Play.Level1();
        var bar = Object.FindObjectOfType<Bar>();
        var fill = bar.transform.GetChild(0);
        // The fill's x scale is the current value over the maximum: Resize(10, 4) gives 4 / 10 =
        // 0.4.
        Assert.Equal(0, fill.localScale.x);
        bar.Resize(10, 4);
        Assert.Equal(0.4f, fill.localScale.x, 4);
    }
}
