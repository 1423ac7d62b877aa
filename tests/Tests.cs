/*
 * xUnit tests drive the example scene through Program.Step, one input line per 20 ms frame. They
 * check walking, looking, firing, weapon switching, damage, enemies and spawning. The constructor
 * rebuilds the scene, so every test starts at time zero with a fresh host and two player
 * connections. Run repeats lines for a number of frames and discards the report. The asserts then
 * read the scene objects, connections and gizmos directly. Some tests flip NetworkServer.active
 * between passes to compare server and non-server behaviour.
 */
using System;
using System.IO;
using System.Linq;
using Mirror;
using UnityEngine;
using Xunit;
using static Program;

public class Tests
{
    public Tests() => Build();
    /// <summary>
    /// Each pair gives a frame count and the input line held for that many frames. For example,
    /// (10, "Jump") is ten frames of Jump.
    /// </summary>
    static void Run(params (int frames, string line)[] steps) { foreach (var (frames, line) in steps) for (int i = 0; i < frames; i++) Step(line); }
    static Vector3 At => player.transform.position;
    static GameObject Holder => player.GetComponent<weaponSwitching>().weaponSwitchingobject;
    static bool[] Shown => Holder.transform.Cast<Transform>().Select(w => w.gameObject.activeSelf).ToArray();
    /// <summary>
    /// Copies the enemy prefab. The copy joins Engine.objects, so from the next frame it updates
    /// and collides.
    /// </summary>
    static GameObject Enemy(float x, float z) => UnityEngine.Object.Instantiate(enemy, new(x, 1, z), Quaternion.Euler(0, 0, 0));

    [Fact]
    public void WalkSprintAndJump()
    {
        Run((10, "Vertical=1"), (10, "Vertical=1,left shift"), (5, "Vertical=-1,left shift"));
        Assert.Equal(6f, At.z, 1);
        Run((40, "Jump"));
        Assert.InRange(At.y, 4f, 4.5f);
        Run((100, ""));
        Assert.Equal(1f, At.y, 1);
    }

    [Fact]
    public void MouseTurnsBodyAndPitchesCamera()
    {
        var eyes = player.GetComponent<mouseLook>().camera;
        Run((1, "Mouse X=45"), (2, "Mouse Y=30"));
        Assert.Contains("look=(0.87, 0.50, 0.00)", Step("Mouse Y=-30"));
        Assert.True(eyes.GetComponent<Camera>().enabled && eyes.GetComponent<AudioListener>().enabled && Cursor.lockState == CursorLockMode.Locked);
    }

    [Fact]
    public void GunFiresAtItsRateAndImpactsFade()
    {
        var shot = shootingTarget.GetComponent<target>();
        int before = Engine.objects.Count;
        Run((50, "Fire1"));
        // Fifty frames of held fire make one second. It takes the target from 50 to 30 health and
        // leaves two impact copies, which are gone after 30 more frames.
        Assert.Equal((30f, before + 2), (shot.health, Engine.objects.Count));
        Run((30, ""));
        Assert.Equal(before, Engine.objects.Count);
        Holder.GetComponent<gun>().fireMethod = FireMethod.SemiAutomatic;
        // In SemiAutomatic mode, five held frames fire once and the fresh press after the release
        // fires again. That brings health from 30 to 10.
        Run((5, "Fire1"), (1, ""), (1, "Fire1"));
        Assert.Equal(10f, shot.health);
    }

    [Fact]
    public void KeysSwitchWeapons()
    {
        Run((1, "2"));
        Assert.Equal([false, true], Shown);
        Run((1, "1"));
        Assert.Equal([true, false], Shown);
    }

    [Fact]
    public void TargetLeavesSceneAtZeroHealth()
    {
        shootingTarget.GetComponent<target>().TakeDamage(50);
        // The first pass runs without a server and the target stays. The second runs with the
        // server active and the target leaves the scene.
        foreach (var server in new[] { false, true }) { NetworkServer.active = server; Run((1, "")); Assert.Equal(server, !Engine.objects.Contains(shootingTarget)); }
    }

    [Fact]
    public void OnlyTheLocalPlayerDiesAtZeroHealth()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        remotePlayer.GetComponent<health>().takeDamage(100);
        player.GetComponent<health>().takeDamage(100);
        Run((1, ""));
        // After both players take 100 damage, only the local player dies. It prints one line,
        // loses connection 0 and leaves the scene, while the remote connection remains.
        Assert.Equal((1, "your dead", false), (NetworkServer.connections.Count, log.ToString().Trim(), Engine.objects.Contains(player)));
    }

    [Fact]
    public void EnemyBitesPlayersOncePerContact()
    {
        var enemy = Enemy(-2.1f, 0);
        enemy.GetComponent<enemyMovement>().enabled = false;
        var body = enemy.GetComponent<Rigidbody>();
        body.drag = 0;
        // Three 40-frame passes with no drag push the enemy right, then left, then right again.
        // Only the first pass, at time zero, runs with the server inactive. The player ends 10
        // below its starting 100.
        foreach (var x in new[] { 2, -1, 2 }) { NetworkServer.active = Time.time > 0; body.velocity = new(x, 0, 0); Run((40, "")); }
        Assert.Equal(90, player.GetComponent<health>().Health);
    }

    [Fact]
    public void EnemyChasesNearestPlayerAndDrawsItsHits()
    {
        var enemy = Enemy(20, 9);
        Run((40, ""));
        Assert.InRange((enemy.transform.position - remotePlayer.transform.position).magnitude, 0, 6);
        Assert.Equal(24, Gizmos.spheres.Count);
    }

    [Fact]
    public void EnemiesSpawnPerConnection()
    {
        // Enemy counts are sampled after 90, 190 and 210 frames. Then the connections are cleared
        // and 200 more frames run, after which the count is still 2.
        var counts = new[] { 90, 100, 20 }.Select(frames => { Run((frames, "")); return Enemies.Length; }).ToList();
        NetworkServer.connections.Clear();
        Run((200, ""));
        Assert.Equal([0, 1, 2, 2], counts.Append(Enemies.Length));
    }
}
