using UnityEngine;
using UnityEngine.AI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EnemyTests
{
    [Fact]
    public void EnemyWalksToTheTowerAndDiesOnce()
    {
        Engine.Reset();
        GameObject enemy = null;
        Engine.AddScene("Test", () =>
        {
            new GameObject("Tower") { tag = "Tower" }.AddComponent<TargetWithLife>();
            enemy = new GameObject("Enemy") { tag = "Enemy" };
            enemy.transform.position = new Vector3(6, 0, 0);
            var sprite = new GameObject("Sprite");
            sprite.transform.SetParent(enemy.transform);
            sprite.AddComponent<SpriteRenderer>();
            var animator = sprite.AddComponent<Animator>();
            enemy.AddComponent<NavMeshAgent>().speed = 1;
            enemy.AddComponent<Enemy>().With("animator", animator);
            enemy.GetComponent<NavigateToTransform>().With("animator", animator);
            enemy.AddComponent<Sight>();
            enemy.AddComponent<TargetWithLifeThatNotifies>().Life = 2;
            enemy.AddComponent<CircleCollider2D>();
        });
        Engine.Load(0);
        Engine.Run(1);
        Assert.InRange(enemy.transform.position.x, 4.9f, 5.1f);

        enemy.GetComponent<TargetBase>().NotifyShot(2);
        enemy.GetComponent<TargetBase>().NotifyShot();
        Assert.False(enemy.GetComponentInChildren<SpriteRenderer>().enabled);
        Engine.Run(2.9f);
        Assert.True(enemy);
        Engine.Run(0.2f);
        Assert.False(enemy);
    }
}
