/*
 * Xunit tests that drive each script through the helpers of example/Program.cs and check what
 * Listener heard, positions, active flags and saved files. The constructor loads a level before
 * each test, which empties the static scene of all not kept, fixes the frame step and makes a new
 * GamePool. Tests then lay out objects, step frames and meet colliders in order, because the
 * scripts' timers and pools depend on that order. Time, PlayerPrefs and Random are static as well
 * and carry over from test to test.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Program;

// The engine stand-in keeps one static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test lays its objects out as the start does (example/Program.cs) and plays the engine's part.
public class ScriptTests
{
    private GamePool pool;

    public ScriptTests()
    {
        // Objects kept by DontDestroyOnLoad in an earlier test stay in the scene.
        Application.LoadLevel("Test");
        Time.deltaTime = 0.01f;
        pool = new GameObject("GamePool").AddComponent<GamePool>();
    }

    private static string Heard(GameObject thing)
    {
        return thing.GetComponent<Listener>().heard;
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // A squared distance under 0.0001 means within 0.01 units.
        Assert.True((expected - actual).sqrMagnitude < 0.0001f, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void AchievementInitializerZeroesTheFlagsSavesAndLoadsA02()
    {
        // A new folder each run, so the save files start empty and hold only the lines this test
        // writes.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        PlayerPrefs.SetInt("Achievement3", 4);
        var save = new GameObject("Save");
        save.AddComponent<_00_EasySave>();
        save.AddComponent<AchievementInitializer>().Start();
        Assert.Equal(0, PlayerPrefs.GetInt("Achievement3"));
        Assert.Equal(10, PlayerPrefs.GetInt("Full-Advertising"));
        // The ES2 stub keeps the order in which tags were first saved.
        Assert.Equal(new[] { "Highestkill=0", "Currentkill=0" }, File.ReadAllLines(Path.Combine(Application.persistentDataPath, "Protagonist.js")));
        Assert.Equal(new[] { "OnlineCheck=true", "PlayerName=NoName" }, File.ReadAllLines(Path.Combine(Application.persistentDataPath, "Online.js")));
        Assert.Equal("A02", Application.loadedLevelName);
        // Save was not kept, so loading A02 dropped it.
        Assert.Null(GameObject.Find("Save"));
    }

    [Fact]
    public void PersistentObjectOutlivesALevelLoad()
    {
        var kept = new GameObject("Persistent");
        kept.AddComponent<PersistentObject>().Start();
        new GameObject("Other");
        Application.LoadLevel("A02");
        Assert.Same(kept, GameObject.Find("Persistent"));
        Assert.Null(GameObject.Find("Other"));
    }

    [Fact]
    public void AttackColliderArmedByGetAttackHitsThePlayerOnceUnlessDoNotClose()
    {
        var player = Thing("Player", "Player", Vector3.zero);
        var hitBox = Thing("HitBox", "Untagged", Vector3.zero);
        var attack = hitBox.AddComponent<AttackCollider>();
        // Sent as a float, which Listener prints as "15".
        hitBox.SendMessage("GetAttack", 15f);
        Assert.True(hitBox.active);
        Meet(player, hitBox);
        // The first hit hid the box, and Receive skips inactive objects, so this second meeting
        // adds nothing.
        Meet(player, hitBox);
        Assert.Equal("GetInjured 15; ", Heard(player));
        attack.DoNotClose();
        hitBox.active = true;
        Meet(player, hitBox);
        Meet(player, hitBox);
        // One hit before, plus two now that DoNotClose leaves the box shown: three in all.
        Assert.Equal("GetInjured 15; GetInjured 15; GetInjured 15; ", Heard(player));
        Assert.True(hitBox.active);
    }

    [Fact]
    public void AttackColliderIgnoresAnythingButThePlayer()
    {
        var enemy = Thing("Enemy", "enemy", Vector3.zero);
        var hitBox = Thing("HitBox", "Untagged", Vector3.zero);
        hitBox.AddComponent<AttackCollider>();
        Meet(enemy, hitBox);
        Assert.Null(Heard(enemy));
        Assert.True(hitBox.active);
    }

    [Fact]
    public void BulletFliesAtItsTargetDamagesItAndGoesBackAtAWall()
    {
        UnityEngine.Random.InitState(2); // draws 2 first: the hit keeps the bullet out
        var enemy = Thing("Enemy", "enemy", new Vector3(3, 0, 4));
        var bullet = Shot<Bullet>("Bullet", enemy, new Vector4(7, 5, 2, 0));
        // 100 frames are 1 s: 5 units at speed 5 from the origin.
        Frames(100);
        Near(new Vector3(3, 0, 4), bullet.transform.position);
        Meet(bullet, enemy);
        Assert.Equal("takeDamage 7, knockback 2; ", Heard(enemy));
        Assert.True(bullet.active);
        Meet(bullet, Thing("Wall", "Stop", Vector3.zero));
        Assert.False(bullet.active);
    }

    [Fact]
    public void BulletGoesBackOnAHitWhenRandomDrawsOne()
    {
        UnityEngine.Random.InitState(1); // draws 1 first
        var enemy = Thing("Enemy", "enemy", new Vector3(3, 0, 4));
        var bullet = Shot<Bullet>("Bullet", enemy, new Vector4(7, 5, 2, 0));
        // Three frames, 0.03 s, so the collider is on when they meet.
        Frames(3);
        Meet(bullet, enemy);
        Assert.False(bullet.active);
    }

    [Fact]
    public void Bullet2DamagesEveryEnemyItMeetsAndStaysOut()
    {
        var first = Thing("Enemy1", "enemy", new Vector3(3, 0, 4));
        var second = Thing("Enemy2", "enemy", new Vector3(-3, 0, 4));
        var bullet = Shot<_04_Bullet2>("Bullet2", first, new Vector4(4, 5, 1, 0));
        Meet(bullet, first);
        Meet(bullet, second);
        Assert.Equal("takeDamage 4, knockback 1; ", Heard(first));
        Assert.Equal("takeDamage 4, knockback 1; ", Heard(second));
        Assert.True(bullet.active);
    }

    [Fact]
    public void Bullet3GoesBackAtTheFirstEnemy()
    {
        var enemy = Thing("Enemy", "enemy", new Vector3(3, 0, 4));
        var bullet = Shot<_04_Bullet3>("Bullet3", enemy, new Vector4(9, 5, 3, 0));
        Frames(3);
        Meet(bullet, enemy);
        Assert.Equal("takeDamage 9, knockback 3; ", Heard(enemy));
        Assert.False(bullet.active);
        // A wall met in the same physics step still reaches it, and does not put it in the pool twice:
        // the second bullet taken out under its name is a new one.
        bullet.GetComponent<_04_Bullet3>().OnTriggerEnter(Thing("Wall", "Stop", Vector3.zero).GetComponent<Collider>());
        // PL_Monster clones from this array only when nothing is filed under the name.
        pool.Monsters = new[] { new GameObject("Bullet3") };
        pool.PL_Monster(Vector3.zero, "Bullet3", 1);
        pool.PL_Monster(Vector3.zero, "Bullet3", 1);
        // Had the wall filed the bullet twice, both calls would have taken it from the list and no
        // clone would exist.
        Assert.NotNull(GameObject.Find("Bullet3(Clone)"));
    }

    [Fact]
    public void TrackingShotTurnsOnlyAfterHalfASecondWhileAPlainShotAimsOnce()
    {
        var target = Thing("Enemy", "enemy", new Vector3(3, 0, 4));
        var tracking = Shot<Bullet>("Tracking", target, new Vector4(1, 5, 0, 1));
        var plain = Shot<_04_Bullet3>("Plain", target, new Vector4(1, 5, 0, 0));
        // The target moves after both shots are fired.
        target.transform.position = new Vector3(-3, 0, 4);
        Frames(40);
        Near(new Vector3(0, -2, 0), tracking.transform.position);
        // 40 frames are 0.4 s, 2 units at speed 5, which is 2/5 of the way to (3, 0, 4): (1.2, 0,
        // 1.6).
        Near(new Vector3(1.2f, 0, 1.6f), plain.transform.position);
        Frames(60);
        Assert.True(tracking.transform.position.x < -1);
        // After 1 s the plain shot has covered the 5 units to where the target was when it was
        // fired.
        Near(new Vector3(3, 0, 4), plain.transform.position);
    }

    [Fact]
    public void BulletAndBullet3HoldTheirColliderOffFor30Milliseconds()
    {
        var target = Thing("Enemy", "enemy", new Vector3(3, 0, 4));
        var shots = new[] { Shot<Bullet>("Bullet", target, new Vector4(1, 5, 0, 0)), Shot<_04_Bullet3>("Bullet3", target, new Vector4(1, 5, 0, 0)) };
        // 0.02 s: still off.
        Frames(2);
        Assert.All(shots, shot => Assert.False(shot.GetComponent<Collider>().enabled));
        // The third frame reaches 0.03 s.
        Frames(1);
        Assert.All(shots, shot => Assert.True(shot.GetComponent<Collider>().enabled));
    }

    [Fact]
    public void EveryShotGoesBackAfterThreeSeconds()
    {
        var target = Thing("Enemy", "enemy", new Vector3(0, 0, 100));
        var shots = new[] { Shot<Bullet>("Bullet", target, new Vector4(1, 5, 0, 0)), Shot<_04_Bullet2>("Bullet2", target, new Vector4(1, 5, 0, 0)), Shot<_04_Bullet3>("Bullet3", target, new Vector4(1, 5, 0, 0)) };
        // 2.9 s: still out.
        Frames(290);
        Assert.All(shots, shot => Assert.True(shot.active));
        // 3.1 s: back in the pool.
        Frames(20);
        Assert.All(shots, shot => Assert.False(shot.active));
        // Reused, each goes back again.
        foreach (var shot in shots)
        {
            // The pool hid them, so they are shown by hand, as reuse would.
            shot.active = true;
            shot.SendMessage("GetGunvalue", new BulletNews { target = target, Data = new Vector4(1, 5, 0, 0), name = shot.name });
        }
        Frames(310);
        Assert.All(shots, shot => Assert.False(shot.active));
    }

    [Fact]
    public void MissileExplodesAtItsTargetInjuresThePlayerAndGoesBackFiveSecondsAfterDuration()
    {
        var target = Thing("Target", "Untagged", new Vector3(-3, 0, 4));
        var player = Thing("Player", "Player", new Vector3(-3, 0, 4));
        var missile = LaunchMissile(target, false);
        Frames(95);
        // A squared distance within 0.1 means within about 0.32 units of the target.
        Assert.True((target.transform.position - missile.transform.position).sqrMagnitude <= 0.1f);
        // LaunchMissile sets AttackRange to 3.
        Assert.Equal(3, missile.GetComponent<BoxCollider>().size.x);
        Meet(missile, player);
        Assert.Equal("GetInjured 20; ", Heard(player));
        Frames(50);
        Assert.Equal("Expl2", missile.GetComponent<Renderer>().material.mainTexture.name);
        // At 6.45 s since launch the missile is still out; 100 frames later, at 7.45 s, it is
        // back.
        Frames(500);
        Assert.True(missile.active);
        Frames(100);
        Assert.False(missile.active);
    }

    [Fact]
    public void RepeatedMissileKeepsItsColliderOnUntilDurationThenGoesBackAtOnce()
    {
        var missile = LaunchMissile(Thing("Target", "Untagged", new Vector3(-3, 0, 4)), true);
        // 1.9 s: still on.
        Frames(190);
        Assert.True(missile.GetComponent<Collider>().enabled);
        // At 2.0 s the collider is off and the missile is back in the pool.
        Frames(10);
        Assert.False(missile.GetComponent<Collider>().enabled);
        Assert.False(missile.active);
    }

    [Fact]
    public void DetectionRangeHandsTheEnemyToTheGunAndHides()
    {
        var gun = Thing("Gun", "Untagged", Vector3.zero);
        var range = Thing("Range", "Untagged", Vector3.zero);
        range.AddComponent<_04_DetectionRange>().GetGun(gun);
        Meet(Thing("Enemy1", "enemy", Vector3.zero), range);
        Assert.Equal("GetEnemyTarget Enemy1; ", Heard(gun));
        Assert.False(range.active);
    }

    [Fact]
    public void GenMonsterBringsMonstersOutInsideItsBonesReusingOnePutBack()
    {
        var enemy = Thing("Enemy", "Untagged", Vector3.zero);
        var genMonster = Zone(pool);
        genMonster.GetLevelLevel(3);
        genMonster.GetStudentsblame("Slime");
        var monster = GameObject.Find("Slime(Clone)");
        var first = monster.transform.position;
        // The bones span x 0 to 10 and z 0 to 6, so the monster lands inside that rectangle.
        Assert.InRange(first.x, 0, 10);
        Assert.InRange(first.z, 0, 6);
        Assert.Equal(2.71f, first.y);
        Assert.StartsWith("GetLevelLevel 3 ", Heard(monster));
        pool.PL_GamePool(monster, "Slime");
        genMonster.GetStudentsblame("Slime");
        // The same object comes back from the pool rather than a new clone.
        Assert.True(monster.active);
        Assert.NotEqual(first, monster.transform.position);
        Meet(Thing("Player", "Player", Vector3.zero), genMonster.gameObject);
        Assert.Equal("ReturnPlayPos Zone; ", Heard(enemy));
    }

    [Fact]
    public void ScreenCornerPlacerPutsTheObjectsAtTheScreenCorners()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.pixelWidth = 800;
        camera.pixelHeight = 600;
        var placer = new GameObject("Corners").AddComponent<ScreenCornerPlacer>();
        placer.cornerObjects = new[] { new GameObject("TopRight"), new GameObject("BottomRight"), new GameObject("TopLeft"), new GameObject("BottomLeft") };
        placer.Start();
        // 30.3 units ahead, the half height is 30.3 tan 30° and the half width 4/3 of it.
        Near(new Vector3(23.325f, 17.494f, 30.3f), placer.cornerObjects[0].transform.position);
        Near(new Vector3(-23.325f, -17.494f, 30.3f), placer.cornerObjects[3].transform.position);
    }

    [Fact]
    public void WaterMovementPingPongsTheOffsetAndSetsAlphaAndScale()
    {
        var water = new GameObject("Water");
        var material = water.AddComponent<Renderer>().material;
        Time.time = 200;
        water.AddComponent<WaterMovement>().Update();
        // The last argument compares to three decimal places.
        Assert.Equal(9, material.mainTextureOffset.y, 3);
        Assert.Equal(0.5f, material.color.a);
        Assert.Equal(3, material.mainTextureScale.x);
    }
}
