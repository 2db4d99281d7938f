using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part: builds one level in code as a Unity scene would, steps the stand-in engine at 60
/// frames a second, and plays the level from commands, as a player's mouse and keyboard would.
/// </summary>
public class Level
{
    public readonly GameManager gm;
    public readonly CharacterController cc;
    public readonly UI ui;
    public readonly InGame inGame;

    public static void Main()
    {
        Level level = new Level();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.Trim() != "") Console.WriteLine(line + " -> " + level.Do(line));
        }
    }

    public Level()
    {
        Host.Clear();
        gm = Make("GameManager").AddComponent<GameManager>();
        gm.player = Make("Player", tag: "Player");
        gm.player.AddComponent<BoxCollider>();
        gm.player.AddComponent<Rigidbody>().isKinematic = true;
        Make("Player body", gm.player.transform).AddComponent<Animator>().gameObject.AddComponent<PlayerAnimation>();
        cc = gm.player.AddComponent<CharacterController>();
        cc.rotationSpeed = 90;
        cc.availTimeforShooting = 0.25f;
        LaserControl laser = gm.player.AddComponent<LaserControl>();
        laser.gunTransfrom = Gun(gm.player, out laser.lr, out laser.muzzelFlashEffect);
        gm.checkPoints = new[] { Make("Checkpoint 1", z: 20), Make("Checkpoint 2", z: 40) };
        Make("Main Camera", z: -8).AddComponent<CameraFollow>().player = gm.player.transform;
        ui = Make("UI").AddComponent<UI>();
        ui.startPanel = Make("Start panel");
        ui.levelCompletedPanel = Make("Level completed panel", active: false);
        inGame = Make("InGame").AddComponent<InGame>();
        inGame.progressMarks = Enumerable.Range(1, 3).Select(i => Make("Mark " + i, active: false)).ToArray();

        // Sub-level 1: one enemy straight ahead, one to the right at 45 degrees; their guns look to the right.
        Transform first = SubLevel(true);
        Enemy("Enemy 1", first, 0, 10, 90);
        Enemy("Enemy 2", first, 7, 7, 90);

        // Sub-level 2: a barrel straight ahead whose trigger reaches the enemies on either side of it.
        Transform second = SubLevel(false);
        GameObject barrel = Make("Barrel", second, 0, 30, tag: "Explosion");
        barrel.AddComponent<BoxCollider>();
        Trigger(barrel, 6);
        bomb bomb = barrel.AddComponent<bomb>();
        bomb.radius = 5;
        bomb.force = 10;
        bomb.upforce = 1;
        // A prefab stands outside the scene, as here under an inactive holder.
        bomb.explosionEffect = Make("Explosion", Make("Prefabs", active: false).transform);
        Enemy("Enemy 3", second, -2.5f, 30, -90);
        Enemy("Enemy 4", second, 2.5f, 30, 90);

        // Sub-level 3: logs straight ahead that roll to the right onto Enemy 5; behind them Enemy 6,
        // whose gun looks into a mirror that reflects onto Enemy 7.
        Transform third = SubLevel(false);
        GameObject logs = Make("Logs", third, 0, 46, 90, "Barks");
        Trigger(logs, 3);
        logs.AddComponent<Rigidbody>().isKinematic = true;
        logs.AddComponent<RollBarks>().force = 10;
        Enemy("Enemy 5", third, 4, 46, 90);
        GameObject shooter = Enemy("Enemy 6", third, 0, 52, 90);
        EnemyGun aim = Make("Aim line", shooter.transform).AddComponent<EnemyGun>();
        aim.m_aimLine = aim.gameObject.AddComponent<LineRenderer>();
        aim.m_showAimLines = true;
        aim.elc = shooter.GetComponent<EnemyLaserController>();
        Set(aim, "m_muzzle", aim.elc.gunTransfrom.gameObject);
        Set(aim, "m_mask", (LayerMask)(-1));
        Set(aim, "m_aimDistance", 20f);
        Make("Mirror", third, 3, 52, -45, "Reflect").AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.1f);
        Enemy("Enemy 7", third, 3, 56, 90);
    }

    /// <summary>Plays one command and tells the state of the level after it.</summary>
    public string Do(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float value = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0;
        switch (words[0])
        {
            case "start": ui.StartGame(); break;
            case "keys": cc.isKeyboard = true; break;
            case "wait": Host.Run(value); break;
            case "tap":
                Hold(1, 0);
                Release();
                break;
            case "aim":
                Hold((int)Math.Ceiling(cc.availTimeforShooting * 60) + 1, 0);
                Hold(30, value);
                Release();
                break;
            case "turn":
                Input.SetAxis("Horizontal", value);
                Host.Run(0.5f);
                Input.SetAxis("Horizontal", 0);
                break;
            case "space":
                Input.PressKey(KeyCode.Space);
                Host.Run(0.25f);
                break;
            default: return "unknown command, skipped";
        }
        SubLevels current = gm.subLevels[gm.currentSubLevel].GetComponent<SubLevels>();
        Vector3 p = cc.transform.position;
        string down = string.Join(", ", Host.scene.Where(g => g.GetComponent<Animator>() && !g.GetComponent<Animator>().enabled).Select(g => g.name));
        return string.Format(CultureInfo.InvariantCulture, "sub-level {0}, {1} enemies left | player at ({2:0.0}, {3:0.0}, {4:0.0}) heading {5:0} | ragdolled: {6} | marks lit: {7} | level completed: {8}",
            gm.currentSubLevel + 1, current.enemies.Count, p.x, p.y, p.z, Heading(cc.transform), down == "" ? "none" : down,
            inGame.progressMarks.Count(m => m.activeSelf), ui.levelCompletedPanel.activeSelf ? "yes" : "no");
    }

    // Holds the mouse for a number of frames with Mouse X at a value.
    static void Hold(int frames, float mouseX)
    {
        Input.SetAxis("Mouse X", mouseX);
        Input.SetMouseButton(true);
        for (int i = 0; i < frames; i++) Host.Step(1 / 60f);
        Input.SetAxis("Mouse X", 0);
    }

    // Releases the mouse and lets a quarter of a second pass, so a shot's flash has ended.
    static void Release()
    {
        Input.SetMouseButton(false);
        Host.Run(0.25f);
    }

    public static GameObject Find(string name) => Host.scene.Find(g => g.name == name);

    public static bool Ragdolled(GameObject character) => !character.GetComponentsInChildren<Animator>()[0].enabled;

    public static float Heading(Transform t) => (float)(Math.Atan2(t.forward.x, t.forward.z) * 180 / Math.PI);

    static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0, float yaw = 0, string tag = "Untagged", bool active = true)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, 0, z);
        g.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        g.SetActive(active);
        return g;
    }

    Transform SubLevel(bool active)
    {
        GameObject subLevel = Make("Sub-level " + (gm.subLevels.Count + 1), active: active);
        subLevel.AddComponent<SubLevels>();
        gm.subLevels.Add(subLevel);
        return subLevel.transform;
    }

    static GameObject Enemy(string name, Transform subLevel, float x, float z, float yaw)
    {
        GameObject enemy = Make(name, subLevel, x, z, yaw, "Enemy");
        enemy.AddComponent<CapsuleCollider>();
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        enemy.AddComponent<Animator>();
        EnemyCharacterController ecc = enemy.AddComponent<EnemyCharacterController>();
        ecc.rotationSpeed = 90;
        ecc.ea = enemy.AddComponent<EnemyAnimation>();
        EnemyLaserController elc = enemy.AddComponent<EnemyLaserController>();
        elc.gunTransfrom = Gun(enemy, out elc.lr, out elc.muzzelFlashEffect);
        subLevel.GetComponent<SubLevels>().enemies.Add(enemy);
        return enemy;
    }

    // A gun just ahead of its owner's middle, inside its collider, with a sight line and a hidden flash.
    static Transform Gun(GameObject owner, out LineRenderer lr, out GameObject muzzleFlash)
    {
        GameObject gun = Make("Gun", owner.transform, z: 0.3f);
        lr = gun.AddComponent<LineRenderer>();
        muzzleFlash = Make("Muzzle flash", gun.transform, active: false);
        return gun.transform;
    }

    static void Trigger(GameObject owner, float width)
    {
        BoxCollider trigger = owner.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(width, 1, 1);
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
