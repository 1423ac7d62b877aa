/*
 * Holds synced player health; any client can lower it, and zero disconnects the owner.
 */
using Mirror;
using UnityEngine;


public class health : NetworkBehaviour
{
    [SyncVar (hook = nameof(die))]
    public float Health = 100;

    //reduces health by amount
    [Command(requiresAuthority = false)]
    public void takeDamage(float amount){
        Health -= amount;
    }
    private void die(float oldHealth, float newHealth){
        // The hook runs on every client, but only the owner stops.
        if(Health <= 0 && isLocalPlayer){
            Debug.Log("your dead");
            NetworkManager.singleton.StopClient();
        }
    }
}
