using Mirror;
using UnityEngine;

public class target : NetworkBehaviour
{
    [SyncVar]
    public float health = 50f;

    /// <summary>
    /// requiresAuthority is false, so any client can damage targets it doesn't own.
    /// </summary>
    [Command(requiresAuthority = false)]
    public void TakeDamage(float amount)
    {
        health -= amount;
    }
    void Update()
    {
        // If the health of the enemys is less than 0, the gameobject is destoryed.
        if (isServer && health <= 0)
        {
            
            NetworkClient.UnregisterPrefab(gameObject);
            Destroy(gameObject);
        }

        
        if (isServer && health <= 0)
        {
            NetworkClient.UnregisterPrefab(gameObject);
            Destroy(gameObject);
        }
    }
}
