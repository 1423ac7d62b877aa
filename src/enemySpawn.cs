using UnityEngine;
using Mirror;

public class enemySpawn : NetworkBehaviour
{
    // Spawn an enemy every 'interpolationPeriod' seconds per player
    // This code will be used to spawn enemies multiple times, for now.
    // Use the enemy as a prefab.

    public float interpolationPeriod = 1.0f;
    public GameObject enemy;
    public float time;
    public int playerCount;

    public void spawnEnemy()
    {
        GameObject obj = Instantiate(enemy);
        NetworkServer.Spawn(obj);
    }

    private void Update()
    { 
        playerCount = NetworkServer.connections.Count;

        time += Time.deltaTime;
        // The delay grows with connections: at 1 second and 3 players, one enemy spawns every 3
        // seconds. With zero players nothing spawns.
        if (time >= interpolationPeriod * playerCount && playerCount != 0)
        {
            spawnEnemy();
            time -= interpolationPeriod * playerCount;
        }
    }
}
