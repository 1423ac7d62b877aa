// A plain stand-in for the Mirror networking library, not Mirror: host mode, in one process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Mirror;

public class SyncVarAttribute : Attribute { public string hook; }
// In host mode a command runs on the server where it is called.
public class CommandAttribute : Attribute { public bool requiresAuthority = true; }

public class NetworkBehaviour : MonoBehaviour
{
    public bool isServer => NetworkServer.active;
    public bool isLocalPlayer => NetworkClient.active && NetworkServer.connections.GetValueOrDefault(0)?.player == gameObject;
}

public class NetworkConnectionToClient(int networkConnectionId)
{
    public readonly int connectionId = networkConnectionId;
    internal GameObject player;
}

public static class NetworkServer
{
    public static bool active;
    public static readonly Dictionary<int, NetworkConnectionToClient> connections = new();
    public static void Spawn(GameObject obj) { } // the host's client shares this scene
    // Connection 0 is the host's own client, so its player is the local player.
    public static void AddPlayerForConnection(NetworkConnectionToClient conn, GameObject player) => (conn.player, connections[conn.connectionId]) = (player, conn);
}

public static class NetworkClient
{
    public static bool active;
    public static void UnregisterPrefab(GameObject prefab) { } // none is registered
}

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager singleton;
    static readonly Dictionary<(NetworkBehaviour, FieldInfo), object> synced = new();

    public void StartHost()
    {
        singleton = this;
        NetworkServer.active = NetworkClient.active = true;
        NetworkServer.connections.Clear();
        synced.Clear();
        LateUpdate();
    }

    public void StopClient()
    {
        NetworkClient.active = false;
        if (NetworkServer.connections.Remove(0, out var host)) Destroy(host.player);
    }

    // No weaver catches a [SyncVar]'s setter: each one with a hook is compared with its last value once a frame.
    void LateUpdate()
    {
        foreach (var b in Engine.objects.SelectMany(o => o.GetComponents<NetworkBehaviour>()))
            foreach (var field in b.GetType().GetFields())
                if (field.GetCustomAttribute<SyncVarAttribute>()?.hook is string hook)
                {
                    object now = field.GetValue(b);
                    if (synced.TryGetValue((b, field), out var old) && !Equals(old, now)) Engine.Send(b, hook, old, now);
                    synced[(b, field)] = now;
                }
    }
}
