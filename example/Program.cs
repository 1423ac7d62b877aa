// Does Unity's part: builds the scene, starts the Mirror host, and runs a 20 ms frame for each input line.
using System;
using System.Linq;
using Mirror;
using UnityEngine;

/// <summary>
/// Player fields point into the scene; Build has to run before Step or the tests read them.
/// </summary>
public static class Program
{
    public static GameObject player, remotePlayer, shootingTarget, enemy;
    /// <summary>
    /// Scans Engine.objects for an enemyMovement component and makes a new array on each read.
    /// Spawned copies count, but the enemy prefab does not, because Build takes it out of the
    /// scene.
    /// </summary>
    public static GameObject[] Enemies => Engine.objects.Where(o => o.GetComponent<enemyMovement>() != null).ToArray();

    /// <summary>
    /// The GameObject constructor already adds the object to Engine.objects. A sphere collider is
    /// added only when the radius is positive. With no parent, the local position is the world
    /// position.
    /// </summary>
    static GameObject Make(float x, float y, float z, Transform parent = null, float radius = 0, string tag = "Untagged")
    {
        var obj = new GameObject { tag = tag };
        obj.transform.SetParent(parent);
        obj.transform.localPosition = new(x, y, z);
        if (radius > 0) obj.AddComponent<SphereCollider>().radius = radius;
        return obj;
    }

    public static void Build()
    {
        Engine.objects.Clear();
        Time.time = 0;
        // Ground is a sphere of radius 1000 centred 1000 below the origin, so its top is at y = 0.
        // Layer 8 matches the groundMask 1 << 8 that is set below.
        Make(0, -1000, 0, null, 1000).layer = 8;
        player = Make(0, 1, 0, tag: "Player");
        var controller = player.AddComponent<CharacterController>();
        controller.radius = 1;
        player.AddComponent<health>();
        var movement = player.AddComponent<playerMovement>();
        (movement.controller, movement.groundCheck, movement.groundMask) = (controller, Make(0, -1, 0, player.transform).transform, 1 << 8);
        var eyes = Make(0, 0.6f, 0, player.transform);
        eyes.AddComponent<AudioListener>();
        player.AddComponent<mouseLook>().camera = eyes;
        // Holder is a child of the eyes, so the gun and the reported look direction follow the
        // camera's pitch as well as the body's turn.
        var holder = Make(0, 0, 0, eyes.transform);
        var gun = holder.AddComponent<gun>();
        (gun.fpsCam, gun.impactEffect) = (eyes.AddComponent<Camera>(), new GameObject());
        var switching = player.AddComponent<weaponSwitching>();
        (switching.weaponSwitchingobject, switching.firstWeapon) = (holder, Make(0, 0, 0, holder.transform));
        // Second child of the holder, the second weapon. Step reports the index of whichever child
        // is active.
        Make(0, 0, 0, holder.transform);

        remotePlayer = Make(20, 1, 0, null, 1, "Player");
        remotePlayer.AddComponent<health>();
        shootingTarget = Make(0, 1.6f, 10, null, 0.5f);
        shootingTarget.AddComponent<target>();
        enemy = Make(-10, 1, 0, null, 1);
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<enemyMovement>();
        enemy.AddComponent<attack>();
        enemy.AddComponent<target>();
        Make(0, 0, 0).AddComponent<enemySpawn>().enemy = enemy;
        Engine.objects.RemoveAll(o => o == enemy || o == gun.impactEffect); // prefabs are assets, not in the scene

        // StartHost clears the connections. Connection 0 takes the player, so in the Mirror stub
        // that player is the local one and remotePlayer is not.
        Make(0, 0, 0).AddComponent<NetworkManager>().StartHost();
        NetworkServer.AddPlayerForConnection(new(0), player);
        NetworkServer.AddPlayerForConnection(new(1), remotePlayer);
    }

    public static string Step(string line)
    {
        // Every comma-separated word counts as a held name, and a name=value word also sets an
        // axis. For example, "Vertical=1,left shift" holds both words and sets Vertical to 1. A
        // bad number or a repeated axis name throws.
        var words = line.Split(',', StringSplitOptions.TrimEntries);
        Input.Set(words, words.Select(w => w.Split('=')).Where(a => a.Length == 2).ToDictionary(a => a[0], a => float.Parse(a[1])));
        Engine.Frame(0.02f);
        var weapons = player.GetComponent<weaponSwitching>();
        var holder = weapons.weaponSwitchingobject.transform;
        var enemies = Enemies;
        // The weapon index is -1 when no holder child is active. The target shows "gone" once it
        // has left Engine.objects.
        return $"t={Time.time:F2} pos={player.transform.position} look={holder.forward} hp={player.GetComponent<health>().Health}"
            + $" weapon={weapons.selectedWeapon}/{holder.Cast<Transform>().ToList().FindIndex(w => w.gameObject.activeSelf)}"
            + $" target={(Engine.objects.Contains(shootingTarget) ? shootingTarget.GetComponent<target>().health : "gone")}"
            + $" enemies={enemies.Length}{string.Concat(enemies.Select(o => " " + o.transform.position))} conns={NetworkServer.connections.Count} gizmos={Gizmos.spheres.Count}";
    }

    public static void Main()
    {
        Build();
        // Runs one frame per input line until end of input.
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Step(line));
    }
}
