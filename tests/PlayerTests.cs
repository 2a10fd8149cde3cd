// Tests of moving and aiming, the shots, the abilities, and the player's death, played through the
// example.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test starts a new game, clears or places enemies, and drives the player through held keys
/// and pointer positions, checking its position, velocity and facing, the bullets it fires, and the
/// state of its ability. Shot and ability types are switched directly on the player. The highest
/// stats are bought with points set directly, to compare the same move before and after.
/// </summary>
public class PlayerTests : GameTest
{
    static float Yaw => Player.transform.rotation.eulerAngles.y;

    static BulletControl[] Bullets => Object.FindObjectsOfType<BulletControl>();

    [Fact]
    public void KeysPushRelativeToTheCameraAndThePlayerFacesThePointer()
    {
        NewGame();
        KillEnemies();
        Do("mouse 10 0", "run 1");
        // A pointer at (10, 0) turns the player to face +x, a yaw of 90.
        Assert.Equal(90, Yaw, 1);
        var enemy = Spawn(1, 0, -10);
        Do("mouse 0.4 -10", "run 1");
        Assert.Equal(Quaternion.LookRotation(enemy.transform.position - Player.transform.position).eulerAngles.y, Yaw, 1);
        // Near an enemy the player faces the enemy rather than the raw pointer point, and this
        // checks the two directions differ.
        Assert.True(Math.Abs(Yaw - 177.7f) > 1);
        KillEnemies();

        var body = Player.GetComponent<Rigidbody>();
        Do("hold W", "run 100", "release W");
        float top = body.velocity.magnitude;
        Assert.InRange(top, 24f, 25f);
        Assert.Equal(top, body.velocity.z, 0.01);
        // After E, W pushes along x instead of z.
        Do("hold E", "run 1", "release E", "hold W", "run 100", "release W");
        Assert.True(body.velocity.x > 20 && Math.Abs(body.velocity.z) < 5);

        Score.SetPoints(100000);
        Player.UpgradeStat(Stat.Speed, 75);
        Do("hold S", "run 150", "release S");
        // Speed at its cap of 75 makes the top speed 1.5 times the first one.
        Assert.Equal(1.5, body.velocity.magnitude / top, 0.01);
    }

    [Fact]
    public void SingleScatterAndRapidShotsFlyAndExpire()
    {
        NewGame();
        KillEnemies();
        Do("run 20");
        Shoot(0, 30);
        var first = Bullets.Single();
        Do("run 10");
        Assert.True(first.transform.position.z > 5);

        Player.ChangeShot(ShotType.scatter);
        Do("run 30");
        Shoot(0, 30);
        var fan = Bullets.Skip(1).Select(b => Math.Round(b.transform.rotation.eulerAngles.y)).OrderBy(y => y);
        // Scatter fires three bullets, one straight ahead and the others ten degrees to either
        // side.
        Assert.Equal(new double[] { 0, 10, 350 }, fan);

        Player.ChangeShot(ShotType.rapid);
        Do("run 15", "hold Mouse0", "run 30", "release Mouse0");
        Assert.InRange(Bullets.Length, 7, 8);

        // The first bullet expires within 500 frames while the rapid ones are still flying.
        RunUntil(() => first == null, 500);
        Assert.True(Bullets.Length > 0);
    }

    [Fact]
    public void ExplosiveShotsBlastAndPowerShotsPassThroughEnemiesButNotTheGround()
    {
        NewGame();
        KillEnemies();
        Do("run 2");
        var target = Spawn(1, 0, 12);
        Player.ChangeShot(ShotType.explosive);
        Do("run 125");
        Shoot(0, 12);
        RunUntil(() => target == null, 50);
        Assert.NotNull(Find<ParticleSystem>("Explosion(Clone)"));

        // The tag makes the box count as ground or an obstacle, which the power shot cannot pass.
        var wall = new GameObject("Wall") { tag = "Ground or Obstacle" };
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 4, 1);
        wall.transform.position = new Vector3(0, 1, 40);
        var near = Spawn(1, 0, 10);
        var far = Spawn(1, 0, 20);
        Player.ChangeShot(ShotType.power);
        Do("run 50");
        Shoot(0, 30);
        var shot = Bullets.Single();
        RunUntil(() => near == null && far == null, 30);
        // The power shot is still flying after both enemies in its path have died.
        Assert.NotNull(shot);
        RunUntil(() => shot == null, 30);
        // The shot is gone without the player having moved, so it was the wall at z = 40 that
        // stopped it.
        Assert.True(Player.transform.position.z < 1);
    }

    [Fact]
    public void DashPoundsAndWaitsForItsCooldownWhichTheStatCuts()
    {
        NewGame();
        KillEnemies();
        Player.ChangeAbility(AbilityType.dash);
        Do("mouse 0 100", "run 125");
        var enemy = Spawn(1, 3, 24);
        Do("run 1");
        Press("Space");
        // A dash moves the player 25 units, and the enemy beside the path is pushed along +x.
        Assert.Equal(25, Player.transform.position.z, 0.1);
        Assert.True(enemy.GetComponent<Rigidbody>().velocity.x > 1);

        Do("mouse 0 -100", "run 1");
        Press("Space");
        // During the cooldown Space does nothing.
        Assert.Equal(25, Player.transform.position.z, 0.1);
        Do("run 125");
        Press("Space");
        Assert.Equal(0, Player.transform.position.z, 0.1);

        Score.SetPoints(100000);
        Player.UpgradeStat(Stat.AbilityCooldown, 75);
        Do("run 125");
        Press("Space");
        Do("run 65");
        Press("Space");
        // With the cooldown stat at its cap, 65 frames are enough, so two dashes south take the
        // player from 0 to -50.
        Assert.Equal(-50, Player.transform.position.z, 0.1);
    }

    [Fact]
    public void ShieldTakesAWholeHitAndComesBackAfterItsRest()
    {
        NewGame();
        KillEnemies();
        Player.ChangeAbility(AbilityType.shield);
        var shield = Find<PlayerShieldControl>("Shield");
        Do("run 495");
        Assert.False(shield.IsActive());
        Do("run 10");
        Assert.True(shield.IsActive() && shield.GetComponent<MeshRenderer>().enabled);
        Player.TakeDamage(20);
        // The shield takes all 20 damage, and the next 5 hits health.
        Assert.Equal(25, Player.GetHealth());
        Assert.False(shield.IsActive());
        Player.TakeDamage(5);
        Assert.Equal(20, Player.GetHealth());
        Do("run 505");
        Assert.True(shield.IsActive());
    }

    [Fact]
    public void BombsLandTowardsThePointerWithinTheirRangeAndTheVortexPullsTheTarget()
    {
        NewGame();
        Player.ChangeAbility(AbilityType.bomb);
        float Throw(float z)
        {
            KillEnemies();
            Do("run 500", FormattableString.Invariant($"mouse 0 {z}"), "hold Space", "run 1");
            Assert.NotNull(Find<Transform>("BombRange"));
            Do("hold Mouse0", "run 1", "release Mouse0", "release Space");
            RunUntil(() => Find<ParticleSystem>("Blast(Clone)") != null, 100);
            return Find<ParticleSystem>("Blast(Clone)").transform.position.z;
        }
        float shortest = Throw(7), middle = Throw(15), longest = Throw(25);
        Assert.True(shortest > 7 && shortest < middle && middle < longest && longest < 27);
        // Points closer than the range or beyond it land at the shortest and longest throws.
        Assert.Equal(shortest, Throw(2), 0.05);
        Assert.Equal(longest, Throw(60), 0.05);

        ContinueAt(2, 3, "Protect");
        var target = Find<TargetController>("Target(Clone)").transform;
        Vector3 start = target.position;
        WalkTo(0, -15);
        Player.ChangeAbility(AbilityType.vortex);
        Do("mouse 0 -4", "run 350", "hold Space", "hold Mouse0", "run 1", "release Mouse0", "release Space");
        RunUntil(() => Find<VortexControl>("Vortex(Clone)") != null, 100);
        var vortex = Find<VortexControl>("Vortex(Clone)").transform;
        Do("run 3");
        Assert.True(Vector3.Distance(vortex.position, target.position) < 0.5f);
        // The vortex pulls the target more than three units from where it started.
        Assert.True(Vector3.Distance(start, target.position) > 3);
    }

    [Fact]
    public void DeathByDamageOrFallSavesAndShowsTheLoseScreen()
    {
        NewGame();
        Player.TakeDamage(25);
        Do("run 2");
        Assert.Equal("End", Scene);
        Assert.NotNull(Find<UnityEngine.UI.Text>("LoseText"));
        Assert.Equal(2, SaveSystem.LoadPlayer().map);

        Host.Start();
        // Holding W walks the player off the edge, and the fall ends the game.
        Do("click Play", "run 1", "hold W");
        RunUntil(() => Scene == "End", 1000);
        Do("release W", "run 1");
        Assert.NotNull(Find<UnityEngine.UI.Text>("LoseText"));
    }
}
