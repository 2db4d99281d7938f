using System.Linq;
using UnityEngine;
using Xunit;
using static Level;

// The engine stand-in keeps its scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, through the example's level; the commands are the example's.
public class GameTests
{
    // The playthrough up to the third sub-level, with the logs shot.
    static readonly string[] ToSubLevel3 = { "start", "tap", "aim 1", "tap", "wait 2", "tap", "wait 2", "tap", "wait 1" };

    static Level Play(params string[] commands)
    {
        Level level = new Level();
        foreach (string command in commands) level.Do(command);
        return level;
    }

    // A tap that stops on the frame of the release.
    static void Tap()
    {
        Input.SetMouseButton(true);
        Host.Step(1 / 60f);
        Input.SetMouseButton(false);
        Host.Step(1 / 60f);
    }

    static SubLevels SubLevel(Level level, int index) => level.gm.subLevels[index].GetComponent<SubLevels>();

    [Fact]
    public void StartSetsTheGameGoingAndATapBeforeItDoesNothing()
    {
        Level level = Play("tap");
        Assert.False(Ragdolled(Find("Enemy 1")));

        level.Do("start");
        Assert.True(level.gm.startGame);
        Assert.False(level.ui.startPanel.activeSelf);
    }

    [Fact]
    public void TapShootsTheEnemyInSightAfterTheFlash()
    {
        Level level = Play("start");
        GameObject enemy = Find("Enemy 1"), flash = Find("Muzzle flash");
        Tap();
        Assert.True(flash.activeSelf);
        Assert.False(Ragdolled(enemy));
        Host.Run(0.1f);
        Assert.False(flash.activeSelf);
        Assert.True(Ragdolled(enemy));
        Assert.DoesNotContain(enemy, SubLevel(level, 0).enemies);

        // Turned away, a tap sees nothing and kills nothing.
        level.cc.transform.Rotate(new Vector3(0, 180, 0));
        level.Do("tap");
        Assert.False(Ragdolled(Find("Enemy 2")));
        Assert.Single(SubLevel(level, 0).enemies);
        Assert.Equal(level.cc.availTimeforShooting, level.cc.timeLimit);
    }

    [Fact]
    public void HoldingTurnsThePlayerAndTheEnemyGunsWithoutShooting()
    {
        Level level = Play("start", "aim 1");
        Assert.Equal(45, Heading(level.cc.transform), 1);
        Assert.Equal(135, Heading(Find("Enemy 1").transform), 1);
        Assert.False(Ragdolled(Find("Enemy 2")));

        // A quick tap does not turn, whatever the mouse does.
        Input.SetAxis("Mouse X", 1);
        Tap();
        Assert.Equal(45, Heading(level.cc.transform), 1);
        Assert.Equal(135, Heading(Find("Enemy 1").transform), 1);
    }

    [Fact]
    public void KeyboardTurnsAndSpaceShoots()
    {
        Level level = Play("start", "keys", "turn 1");
        Assert.Equal(45, Heading(level.cc.transform), 1);
        Assert.Equal(135, Heading(Find("Enemy 1").transform), 1);
        level.Do("space");
        Assert.True(Ragdolled(Find("Enemy 2")));
        Assert.False(Ragdolled(Find("Enemy 1")));
    }

    [Fact]
    public void ShootingTheBarrelSetsOffTheBomb()
    {
        Level level = Play("start", "tap", "aim 1", "tap", "wait 2");
        GameObject left = Find("Enemy 3"), right = Find("Enemy 4");
        Tap();
        Host.Run(0.1f);
        Assert.True(Ragdolled(left) && Ragdolled(right));
        Assert.False(Ragdolled(Find("Player")));
        Assert.Empty(SubLevel(level, 1).enemies);
        Assert.True(left.GetComponent<Rigidbody>().velocity.x < 0 && right.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.Contains(Host.scene, g => g.name == "Explosion(Clone)");
        Host.Run(1);
        Assert.DoesNotContain(Host.scene, g => g.name == "Explosion(Clone)");
    }

    [Fact]
    public void ShotLogsRollOntoTheEnemyTheyReach()
    {
        Level level = Play(ToSubLevel3);
        Assert.True(Find("Logs").transform.position.x > 4);
        Assert.True(Ragdolled(Find("Enemy 5")));
        Assert.Equal(new[] { "Enemy 6", "Enemy 7" }, SubLevel(level, 2).enemies.Select(e => e.name));
    }

    [Fact]
    public void EnemyGunsFireOnThePlayersRelease()
    {
        Level level = Play("start");
        GameObject first = Find("Enemy 1"), second = Find("Enemy 2"), barrel = Find("Barrel");
        // Seeing nothing, a gun away from the origin draws its line along its own forward.
        Host.Step(1 / 60f);
        Assert.Equal(7, second.GetComponent<EnemyLaserController>().lr.GetPosition(1).z, 1);
        // Enemy 1 looks at the player, Enemy 2 at Enemy 1; the player looks away.
        first.transform.rotation = Quaternion.Euler(0, 180, 0);
        second.transform.position = new Vector3(5, 0, 10);
        second.transform.rotation = Quaternion.Euler(0, -90, 0);
        level.cc.transform.rotation = Quaternion.Euler(0, 180, 0);
        Host.Step(1 / 60f);
        level.Do("tap");
        Assert.True(Ragdolled(first));
        Assert.True(Ragdolled(level.gm.player));
        Assert.False(Ragdolled(second));

        // Enemy 2, turned to a barrel, sets it off on the next release, not before.
        barrel.transform.parent = null;
        barrel.transform.position = new Vector3(5, 0, 15);
        second.transform.rotation = Quaternion.identity;
        Host.Run(0.25f);
        Assert.DoesNotContain(Host.scene, g => g.name == "Explosion(Clone)");
        level.Do("tap");
        Assert.Contains(Host.scene, g => g.name == "Explosion(Clone)");

        // Turned off the barrel onto Enemy 1, then onto a wall, it shoots no barrel, then nothing.
        second.transform.rotation = Quaternion.Euler(0, -90, 0);
        level.Do("tap");
        new GameObject("Wall").AddComponent<BoxCollider>().transform.position = new Vector3(8, 0, 10);
        second.transform.rotation = Quaternion.Euler(0, 90, 0);
        Tap();
        Assert.False(second.GetComponent<EnemyLaserController>().muzzelFlashEffect.activeSelf);
    }

    [Fact]
    public void EnemyGunAimsThroughTheMirror()
    {
        Level level = Play(ToSubLevel3);
        LineRenderer line = Find("Aim line").GetComponent<LineRenderer>();
        Assert.Equal(3, line.positionCount);
        Assert.Equal(52, line.GetPosition(1).z, 1);
        Assert.Equal(55.5f, line.GetPosition(2).z, 1);
        Assert.Same(Find("Enemy 7"), Find("Enemy 6").GetComponent<EnemyLaserController>().rayHitEnemy);
        level.Do("tap");
        Assert.True(Ragdolled(Find("Enemy 7")));

        // With nothing beyond the mirror, the line ends at the aim distance.
        Find("Enemy 7").SetActive(false);
        Host.Step(1 / 60f);
        Assert.Equal(3, line.positionCount);
        Assert.Equal(20, Vector3.Distance(line.GetPosition(1), line.GetPosition(2)), 1);
        Assert.False(Find("Enemy 6").GetComponent<EnemyLaserController>().enemyOnSight);
    }

    [Fact]
    public void ClearedSubLevelSendsThePlayerToTheNextCheckpoint()
    {
        Level level = Play("start", "tap", "aim 1", "tap");
        GameObject gun = Find("Gun"), camera = Find("Main Camera");
        Assert.True(gun.activeSelf);
        Host.Run(0.45f);
        Assert.True(level.cc.moveToCPoint);
        Assert.False(gun.activeSelf);
        Assert.True(level.inGame.progressMarks[0].activeSelf);
        Assert.True(level.gm.subLevels[1].activeSelf);
        float z = level.cc.transform.position.z;
        Host.Run(0.5f);
        Assert.Equal(z + 7.5f, level.cc.transform.position.z, 1);
        Assert.Equal(level.cc.transform.position.z - 8, camera.transform.position.z, 1);
        Host.Run(1);
        Assert.Equal(20, level.cc.transform.position.z, 1);
        Assert.True(gun.activeSelf);
        Assert.False(level.cc.moveToCPoint);
    }

    [Fact]
    public void LastSubLevelClearedShowsLevelCompleted()
    {
        Level level = Play(ToSubLevel3);
        Assert.False(level.ui.levelCompletedPanel.activeSelf);
        level.Do("tap");
        Assert.True(level.ui.levelCompletedPanel.activeSelf);

        // LevelCompleted runs once: the panel, once closed, stays closed.
        level.ui.levelCompletedPanel.SetActive(false);
        Host.Step(1 / 60f);
        Assert.False(level.ui.levelCompletedPanel.activeSelf);

        // A level of one sub-level is completed when it is cleared.
        level = new Level();
        level.gm.subLevels.RemoveRange(1, 2);
        foreach (string command in new[] { "start", "tap", "aim 1", "tap" }) level.Do(command);
        Assert.True(level.ui.levelCompletedPanel.activeSelf);
    }
}
