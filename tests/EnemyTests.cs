// Tests of the enemy tiers, enemy damage and scoring, the boss and the boss objective marker, played
// through the example.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests : GameTest
{
    /// <summary>
    /// Scans every object on each call, so the count is current at the frame it is read.
    /// </summary>
    static int EnemyBullets => Object.FindObjectsOfType<EnemyBulletController>().Length;

    /// <summary>
    /// Each stage calls this so one tier's enemy does not carry into the next check.
    /// </summary>
    static void Clear()
    {
        KillEnemies();
        Do("run 3");
    }

    [Fact]
    public void EachTierFightsItsOwnWay()
    {
        NewGame();
        Clear();
        var tier1 = Spawn(1, 0, 6);
        RunUntil(() => Player.GetHealth() < 25, 200);
        // RunUntil stops at the first frame health falls below 25, so one hit must leave exactly
        // 24.
        Assert.Equal(24, Player.GetHealth());
        Assert.False(tier1.GetComponent<NavMeshAgent>().enabled);
        Assert.True(tier1.GetComponent<Rigidbody>().velocity.magnitude > 0);
        Clear();

        var tier2 = (Level2EnemyController)Spawn(2, 0, 15);
        Do("run 2");
        Assert.Equal(3.5f, tier2.GetComponent<NavMeshAgent>().speed);
        Shoot(tier2.transform.position.x, tier2.transform.position.z);
        RunUntil(() => !tier2.sheild.activeSelf, 50);
        // The tier-2 agent starts at 3.5 and must reach 8 once its shield object is hidden.
        Assert.Equal(8f, tier2.GetComponent<NavMeshAgent>().speed);
        Clear();

        float health = Player.GetHealth();
        var tier3 = Spawn(3, 0, 15);
        RunUntil(() => Player.GetHealth() < health, 100);
        Assert.False(tier3.GetComponent<NavMeshAgent>().enabled);
        Clear();

        int score = Score.GetScore();
        var tier4 = Spawn(4, 0, 10);
        RunUntil(() => tier4 == null, 200);
        Assert.NotNull(Find<ParticleSystem>("EnemyBlast(Clone)"));
        Assert.Equal(score, Score.GetScore());
        Clear();

        Spawn(5, 0, 15);
        RunUntil(() => EnemyBullets == 3, 10);
        // Rounding up each bullet's heading to whole degrees lets three bullets count as three
        // distinct headings.
        var headings = Object.FindObjectsOfType<EnemyBulletController>().Select(b => Mathf.CeilToInt(b.transform.rotation.eulerAngles.y)).Distinct();
        Assert.Equal(3, headings.Count());
    }

    [Fact]
    public void ShieldsTakeDamageFirst()
    {
        NewGame();
        Clear();
        var tiers = new[] { Spawn(2, 0, 40), Spawn(3, 0, 40), Spawn(5, 0, 40) };
        Do("run 1");
        // TakeDamage is non-public, so the test reaches it through reflection.
        var takeDamage = typeof(EnemyController).GetMethod("TakeDamage", BindingFlags.Instance | BindingFlags.NonPublic);
        void Hurt(EnemyController enemy, float amount) => takeDamage.Invoke(enemy, new object[] { amount });

        var tier2 = (Level2EnemyController)tiers[0];
        Hurt(tier2, 0.5f);
        Assert.Equal((0.5f, 1f), (tier2.sp, tier2.hp));
        Hurt(tier2, 1f);
        // A hit of 1 against 0.5 shield empties the shield, and the 0.5 left over comes off hp.
        Assert.Equal((0f, 0.5f), (tier2.sp, tier2.hp));

        var tier3 = (Level3EnemyController)tiers[1];
        Hurt(tier3, 1.5f);
        Assert.Equal((0f, 0.5f), (tier3.sp, tier3.hp));
        Hurt(tier3, 0.25f);
        // With the shield gone, the whole 0.25 comes off hp.
        Assert.Equal(0.25f, tier3.hp);

        var tier5 = (Level5EnemyController)tiers[2];
        Hurt(tier5, 0.5f);
        Hurt(tier5, 2f);
        Assert.Equal((0f, 0.5f), (tier5.sp, tier5.hp));
    }

    [Fact]
    public void KilledEnemiesScoreTheirTierAndAKillWhileFallenOnesDoNot()
    {
        NewGame();
        Clear();
        var level = Find<LevelController>("Level");
        var tier2 = Spawn(2, 0, 12);
        var noise = tier2.GetComponent<AudioSource>();
        Do("run 20");
        Shoot(0, tier2.transform.position.z);
        Do("run 20");
        Shoot(0, tier2.transform.position.z);
        RunUntil(() => tier2 == null, 50);
        Assert.True(noise.isPlaying);
        // One kill of a tier-2 enemy is expected to give a score of 2 and level progress of 0.05.
        Assert.Equal((2, 0.05f), (Score.GetScore(), level.GetLevelProgress()));

        Player.ChangeAbility(AbilityType.bomb);
        var tier1 = Spawn(1, 0, 15);
        Do("mouse 0 15", "run 500");
        tier1.transform.position = new Vector3(0, 0.5f, 15);
        // The enemy is put back under the cursor at (0, 15) before Space and the mouse button are
        // held for a frame.
        Do("hold Space", "run 1", "hold Mouse0", "run 1", "release Mouse0", "release Space");
        RunUntil(() => tier1 == null, 100);
        Assert.Equal(3, Score.GetScore());

        var faller = Spawn(1, 0, 12);
        faller.transform.position = new Vector3(0, -31, 12);
        RunUntil(() => faller == null, 5);
        // A fallen enemy raises progress from 0.05 to 0.1 but leaves the score at 3.
        Assert.Equal((3, 0.1f), (Score.GetScore(), level.GetLevelProgress()));
    }

    [Fact]
    public void BossStagesSpawnsFallsBackAndDiesIntoATeleporter()
    {
        ContinueAt(7, 0);
        var boss = Find<Boss1Controller>("Boss");
        var agent = boss.GetComponent<NavMeshAgent>();
        var hp = typeof(BossController).GetField("hp", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(4f, agent.speed);
        Do("run 75");
        Assert.NotNull(Find<Level1EnemyController>("Enemy1(Clone)"));

        Do("run 50");
        Shoot(boss.transform.position.x, boss.transform.position.z);
        RunUntil(() => boss.GetHpProportion() < 1, 50);

        // Setting hp and running one frame shows the speed steps: hp 21 gives 4, hp 20 gives 12,
        // hp 11 still gives 12, and hp 10 gives 16.
        foreach (var (left, speed) in new[] { (21f, 4f), (20f, 12f), (11f, 12f), (10f, 16f) })
        {
            hp.SetValue(boss, left);
            Do("run 1");
            Assert.Equal(speed, agent.speed);
        }

        // Moving the boss down to y = -6 should put it back near (0, 1.5, 40) within one frame.
        boss.transform.position = new Vector3(5, -6, 30);
        Do("run 1");
        Assert.True(Vector3.Distance(new Vector3(0, 1.5f, 40), boss.transform.position) < 0.5f);

        int score = Score.GetScore();
        hp.SetValue(boss, 0f);
        Do("run 2");
        Assert.Null(Find<Boss1Controller>("Boss"));
        // The boss kill is expected to add 25 to the score and leave a teleporter named Pad.
        Assert.Equal(score + 25, Score.GetScore());
        Assert.NotNull(Find<MapTeleporterController>("Pad"));
    }

    [Fact]
    public void BossHurtsOncePerContact()
    {
        ContinueAt(7, 0);
        var boss = Find<Boss1Controller>("Boss").transform;
        // The player is pinned beside the boss and its velocity zeroed each frame, so the physics
        // step cannot carry it out of contact.
        void StayBeside(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Player.transform.position = boss.position + new Vector3(0, -1, -2);
                Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
                Engine.Frame();
            }
        }
        StayBeside(30);
        Assert.Equal(23, Player.GetHealth());
        // A frame ten units away ends the contact, so the next StayBeside begins a new one.
        Player.transform.position = boss.position + new Vector3(0, 0, -10);
        Do("run 1");
        StayBeside(30);
        // Health falls by 2 over 30 more frames of contact, so the boss hurts once per contact
        // rather than every frame.
        Assert.Equal(21, Player.GetHealth());
    }

    [Fact]
    public void BossObjectiveMarkerHidesAtStartAndRecordsTheTouchWhenShown()
    {
        // The save at 7, 0 is loaded through the menu's Play button rather than through
        // ContinueAt.
        SaveAt(7, 0);
        Host.Start();
        Do("click Play");
        var marker = Find<BossObjectiveController>("BossObjective");
        Do("run 1");
        Assert.False(marker.gameObject.activeSelf);
        // Once the marker is shown by hand, walking into it should record the touch and hide the
        // marker.
        marker.gameObject.SetActive(true);
        WalkTo(0, -30);
        Assert.True(marker.playerTouching);
        Assert.False(marker.gameObject.activeSelf);
    }
}
