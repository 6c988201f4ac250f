// The start: plays the engine's part for the scripts in src/, and no more. It lays the objects out in code
// (no scene files), calls Start, sets Time and calls Update frame by frame on the active objects, and raises
// OnTriggerEnter where two things meet (physics is not rebuilt: each Meet says which colliders touch).
using System;
using System.IO;
using UnityEngine;

public class Program
{
    public static void Main()
    {
        // Each call of Frames advances Time.time by this step, so Frames(3) is 0.03 s and
        // Frames(100) is one second of play.
        Time.deltaTime = 0.01f;
        // A fixed seed gives the same draws on every run; the tests note that seed 2 draws 2
        // first, which keeps a bullet out after a hit.
        UnityEngine.Random.InitState(2);
        // ES2 writes its TAG=value files under this folder, and File.WriteAllLines needs the
        // folder to exist already, hence the CreateDirectory that follows.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-example-saves");
        Directory.CreateDirectory(Application.persistentDataPath);
        var pool = new GameObject("GamePool").AddComponent<GamePool>();
        // The player stands at (10, 0, 0), where the hit box is laid later; Meet ignores
        // positions, so this only shows in the printed positions.
        var player = Thing("Player", "Player", new Vector3(10, 0, 0));
        // The "Stop" tag is what the bullet scripts meet as a wall, as the tests show.
        var wall = Thing("Wall", "Stop", new Vector3(0, 0, 20));

        Console.WriteLine("Bullet:");
        var enemy = Thing("Enemy1", "enemy", new Vector3(3, 0, 4));
        // Data (7, 5, 2, 0) is damage 7, speed 5, knockback 2 and no tracking; the enemy at (3, 0,
        // 4) lies 5 units from the origin, one second away at speed 5.
        var bullet = Shot<Bullet>("Bullet", enemy, new Vector4(7, 5, 2, 0));
        Console.WriteLine("  collider on at first: " + bullet.GetComponent<Collider>().enabled);
        // Three frames are 0.03 s, the time the tests show the collider held off.
        Frames(3);
        Console.WriteLine("  collider on after 0.03 s: " + bullet.GetComponent<Collider>().enabled);
        // With the three frames before, these make 100 frames, one second, the time to cover the 5
        // units.
        Frames(97);
        Console.WriteLine("  after 1 s at " + bullet.transform.position);
        Meet(bullet, enemy);
        Console.WriteLine("  back in the pool after the hit: " + !bullet.active);
        // If the enemy hit already hid the bullet, Meet still runs, but Receive skips inactive
        // objects, so the wall changes nothing.
        Meet(bullet, wall);
        Console.WriteLine("  back in the pool after the wall: " + !bullet.active);

        Console.WriteLine("_04_Bullet2:");
        var enemy2 = Thing("Enemy2", "enemy", new Vector3(-3, 0, 4));
        // Aimed at the first enemy, yet both enemies are then met, to show that it hits each one
        // it touches.
        var bullet2 = Shot<_04_Bullet2>("Bullet2", enemy, new Vector4(4, 5, 1, 0));
        Meet(bullet2, enemy);
        Meet(bullet2, enemy2);
        Console.WriteLine("  still out: " + bullet2.active);

        Console.WriteLine("_04_Bullet3:");
        var bullet3 = Shot<_04_Bullet3>("Bullet3", enemy, new Vector4(9, 5, 3, 0));
        // Without these frames the collider is still off and Meet returns at once, so the hit
        // would not land.
        Frames(3);
        Meet(bullet3, enemy);
        Console.WriteLine("  back in the pool after the first hit: " + !bullet3.active);

        Console.WriteLine("Missile:");
        // enemy2 stands at (-3, 0, 4), 5 units from the launch point; 150 frames give 1.5 s of
        // flight.
        var missile = LaunchMissile(enemy2, false);
        Frames(150);
        Console.WriteLine("  exploded at " + missile.transform.position + ", box " + missile.GetComponent<BoxCollider>().size + ", texture " + missile.GetComponent<Renderer>().material.mainTexture.name);
        Meet(missile, player);
        // Duration is 1, so after 100 more frames the collider and pool state show what the
        // missile does once it runs out.
        Frames(100);
        Console.WriteLine("  collider on after Duration: " + missile.GetComponent<Collider>().enabled + ", back in the pool: " + !missile.active);
        // 500 frames are 5 s more, the wait after Duration that the test name speaks of.
        Frames(500);
        Console.WriteLine("  back in the pool 5 s later: " + !missile.active);

        Console.WriteLine("AttackCollider:");
        var hitBox = Thing("HitBox", "Untagged", new Vector3(10, 0, 0));
        var attack = hitBox.AddComponent<AttackCollider>();
        attack.GetAttack(15);
        Console.WriteLine("  shown after GetAttack: " + hitBox.active);
        Meet(player, hitBox);
        Console.WriteLine("  shown after the hit: " + hitBox.active);
        // The first hit hid the box, so it is shown again by hand before the two hits that
        // DoNotClose should let through.
        attack.DoNotClose();
        hitBox.active = true;
        Meet(player, hitBox);
        Meet(player, hitBox);
        Console.WriteLine("  shown after two hits with DoNotClose: " + hitBox.active);

        Console.WriteLine("_04_DetectionRange:");
        var gun = Thing("Gun", "Untagged", Vector3.zero);
        var range = Thing("Range", "Untagged", Vector3.zero);
        // The range is told which gun gets the enemy it meets; the test shows the gun then hears
        // GetEnemyTarget.
        range.AddComponent<_04_DetectionRange>().GetGun(gun);
        Meet(enemy, range);
        Console.WriteLine("  range shown: " + range.active);

        Console.WriteLine("_02_GenMonster:");
        // The object named Enemy is the one that, in the test, hears ReturnPlayPos when the player
        // meets the zone.
        Thing("Enemy", "Untagged", Vector3.zero);
        var genMonster = Zone(pool);
        genMonster.GetLevelLevel(3);
        genMonster.GetStudentsblame("Slime");
        // Instantiate names the copy with "(Clone)", and Find returns only an active object, so
        // this is the monster just brought out.
        var monster = GameObject.Find("Slime(Clone)");
        // Putting it back hides it and files it under "Slime"; PL_Monster takes index 0 of that
        // list before it would clone the prefab again.
        pool.PL_GamePool(monster, "Slime");
        genMonster.GetStudentsblame("Slime");
        Console.WriteLine("  the second is the one put back: " + monster.active);
        Meet(player, genMonster.gameObject);

        Console.WriteLine("ScreenCornerPlacer:");
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        // 800 by 600 pixels give the 4:3 aspect that ScreenToWorldPoint uses to widen the view.
        camera.pixelWidth = 800;
        camera.pixelHeight = 600;
        camera.transform.position = new Vector3(0, 1, -10);
        var placer = new GameObject("Corners").AddComponent<ScreenCornerPlacer>();
        placer.cornerObjects = new GameObject[4];
        for (int i = 0; i < 4; i++) placer.cornerObjects[i] = new GameObject("Corner" + i);
        // Start is called by hand, as no engine calls it here.
        placer.Start();
        foreach (var corner in placer.cornerObjects) Console.WriteLine("  " + corner.name + " at " + corner.transform.position);

        Console.WriteLine("WaterMovement:");
        var water = new GameObject("Water");
        // The material is made with the Renderer, so this reference shows every change
        // WaterMovement makes to it.
        var material = water.AddComponent<Renderer>().material;
        var waterMovement = water.AddComponent<WaterMovement>();
        foreach (float time in new[] { 10f, 200f })
        {
            // Update is called directly after setting Time.time, not through Frames, so only this
            // script sees these times.
            Time.time = time;
            waterMovement.Update();
            Console.WriteLine("  at " + time + " s: offset " + material.mainTextureOffset.x + ", alpha " + material.color.a + ", scale " + material.mainTextureScale.x);
        }

        Console.WriteLine("PersistentObject and AchievementInitializer:");
        new GameObject("Persistent").AddComponent<PersistentObject>().Start();
        // Set before the initializer runs; the tests show it zeroes such flags.
        PlayerPrefs.SetInt("Achievement1", 1);
        var save = new GameObject("Save");
        // Added first, so its Easy Save settings are on the object when AchievementInitializer
        // starts.
        save.AddComponent<_00_EasySave>();
        save.AddComponent<AchievementInitializer>().Start();
        // GetInt gives 0 for a key that was never set, so keys the initializer leaves alone print
        // 0.
        foreach (var key in new[] { "Achievement1", "Achievement2", "Achievement3", "Achievement4", "Achievement5", "PlayerName", "PlayerName2", "Full-Advertising" })
            Console.WriteLine("  " + key + " = " + PlayerPrefs.GetInt(key));
        foreach (var file in new[] { "Protagonist.js", "Online.js" })
            Console.WriteLine("  " + file + ": " + string.Join(" ", File.ReadAllLines(Path.Combine(Application.persistentDataPath, file))));
        Console.WriteLine("  level loaded: " + Application.loadedLevelName);
        // The initializer loads a level, which drops every object not kept; this lists the active
        // ones that survived.
        foreach (Transform left in UnityEngine.Object.FindObjectsOfType(typeof(Transform))) Console.WriteLine("  left in the scene: " + left.name);
    }

    // An object with a collider and a Listener, for the things the scripts touch.
    public static GameObject Thing(string name, string tag, Vector3 position)
    {
        var thing = new GameObject(name);
        thing.tag = tag;
        thing.transform.position = position;
        // Meet reads the Collider on both sides, so each thing needs one.
        thing.AddComponent<BoxCollider>();
        // The Listener gives the messages of the scripts a receiver; without it, a RequireReceiver
        // send to this object would print an error.
        thing.AddComponent<Listener>();
        return thing;
    }

    // A shot at the origin, handed its BulletNews as a gun would.
    public static GameObject Shot<T>(string name, GameObject target, Vector4 data) where T : MonoBehaviour, new()
    {
        // The shot starts at the origin, so distances to targets are measured from (0, 0, 0).
        var shot = Thing(name, "Untagged", Vector3.zero);
        shot.AddComponent<T>();
        // SendMessage reaches whichever component has GetGunvalue, as in the game, and prints an
        // error if none has it.
        shot.SendMessage("GetGunvalue", new BulletNews { target = target, Data = data, name = name });
        return shot;
    }

    // A missile at the origin with four explosion textures, handed its BulletNews as a gun would.
    public static GameObject LaunchMissile(GameObject target, bool repeated)
    {
        var missile = Thing("Missile", "Untagged", Vector3.zero);
        missile.AddComponent<Rigidbody>();
        missile.AddComponent<Renderer>();
        var script = missile.AddComponent<Missile>();
        script.Attack = 10;
        script.SpeedRange = new Vector2(5, 5);
        script.AttackRange = 3;
        script.Duration = 1;
        script.Repeated = repeated;
        script.ExplTexture = new Texture[4];
        // Four textures named Expl0 to Expl3; the test expects Expl2 on show some 1.45 s after
        // launch.
        for (int i = 0; i < 4; i++) script.ExplTexture[i] = new Texture { name = "Expl" + i };
        script.GetGunvalue(new BulletNews { target = target, Data = new Vector4(2, 0, 0, 0), name = "Missile" });
        return missile;
    }

    // A monster zone with its four bones at the corners of a 10 by 6 rectangle, started, with the prefab
    // "Slime" in the pool.
    public static _02_GenMonster Zone(GamePool pool)
    {
        // A Thing, so clones get a collider and a Listener too; Instantiate copies both.
        var prefab = Thing("Slime", "enemy", Vector3.zero);
        // Hidden, so it gets no Update and Find skips it; Instantiate copies the flag, so clones
        // start hidden until PL_Monster shows them.
        prefab.active = false;
        // PL_Monster clones from this array the prefab whose name matches.
        pool.Monsters = new[] { prefab };
        var zone = Thing("Zone", "Untagged", Vector3.zero);
        for (int i = 1; i <= 4; i++)
            Thing("Bone00" + i, "Untagged", new Vector3(i % 2 == 0 ? 10 : 0, 0, i > 2 ? 6 : 0)).transform.parent = zone.transform;
        var genMonster = zone.AddComponent<_02_GenMonster>();
        // Started only after the bones are its children.
        genMonster.Start();
        return genMonster;
    }

    // Advances Time and calls Update on every active object, frame by frame.
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Time moves before any Update, so the first frame already sees 0.01 s more.
            Time.time += Time.deltaTime;
            // FindObjectsOfType gives one Transform for each active object, so each gets one
            // Update a frame; an object hidden earlier in the frame is skipped because Receive
            // checks active.
            foreach (Transform active in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
                active.gameObject.SendMessage("Update", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    // Two colliders touch: each side gets OnTriggerEnter with the other's, while both are on.
    public static void Meet(GameObject a, GameObject b)
    {
        // A collider that is off makes the meeting do nothing for both sides.
        if (!a.GetComponent<Collider>().enabled || !b.GetComponent<Collider>().enabled) return;
        // a hears first; if its handler hides b, b's OnTriggerEnter is skipped.
        a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
    }
}

// Stands for the rest of the game, which is not in this project: prints each message it receives.
public class Listener : MonoBehaviour
{
    /// <summary>
    /// Null until the first message, which the tests check for an untouched object.
    /// </summary>
    public string heard;

    public void GetInjured(float attack)
    {
        Hear("GetInjured " + attack);
    }

    public void takeDamage(Vector2 damage)
    {
        Hear("takeDamage " + damage.x + ", knockback " + damage.y);
    }

    public void ReturnPlayPos(GameObject zone)
    {
        Hear("ReturnPlayPos " + zone.name);
    }

    public void GetEnemyTarget(GameObject enemy)
    {
        Hear("GetEnemyTarget " + enemy.name);
    }

    public void GetLevelLevel(int level)
    {
        // The position is added, so tests match only the start of the line.
        Hear("GetLevelLevel " + level + " at " + transform.position);
    }

    private void Hear(string message)
    {
        // Each message ends in "; ", so tests compare whole lines of what was heard.
        heard += message + "; ";
        Console.WriteLine("  " + name + " got " + message);
    }
}
