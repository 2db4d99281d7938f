using UnityEngine;
using Xunit;

// The engine stand-in keeps its scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void TapShootsTheEnemyInSight()
    {
        Host.Clear();
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        SubLevels first = new GameObject("Sub-level 1").AddComponent<SubLevels>();
        GameObject second = new GameObject("Sub-level 2");
        second.AddComponent<SubLevels>();
        second.SetActive(false);
        gm.subLevels.Add(first.gameObject);
        gm.subLevels.Add(second);
        gm.checkPoints = new[] { new GameObject("Checkpoint") };

        gm.player = new GameObject("Player") { tag = "Player" };
        gm.player.AddComponent<BoxCollider>();
        gm.player.AddComponent<CharacterController>().availTimeforShooting = 0.25f;
        LaserControl laser = gm.player.AddComponent<LaserControl>();
        laser.gunTransfrom = new GameObject("Gun").transform;
        laser.gunTransfrom.parent = gm.player.transform;
        laser.lr = laser.gunTransfrom.gameObject.AddComponent<LineRenderer>();
        laser.muzzelFlashEffect = new GameObject("Muzzle flash");

        GameObject enemy = new GameObject("Enemy") { tag = "Enemy" };
        enemy.transform.parent = first.transform;
        enemy.transform.position = new Vector3(0, 0, 10);
        enemy.AddComponent<CapsuleCollider>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<EnemyCharacterController>().ea = enemy.AddComponent<EnemyAnimation>();
        first.enemies.Add(enemy);

        UI ui = new GameObject("UI").AddComponent<UI>();
        ui.startPanel = new GameObject("Start panel");
        ui.levelCompletedPanel = new GameObject("Level completed panel");

        Host.Step(1 / 60f);
        ui.StartGame();
        Input.SetMouseButton(true);
        Host.Step(1 / 60f);
        Input.SetMouseButton(false);
        Host.Run(0.2f);

        Assert.False(enemy.GetComponent<Animator>().enabled);
        Assert.Empty(first.enemies);
    }
}
