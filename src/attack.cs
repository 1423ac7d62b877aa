/*
 * Deals attackAmount damage on the server to any Player-tagged object it hits that has a health
 * component.
 */
using Mirror;
using UnityEngine;

public class attack : MonoBehaviour
{
    public int attackAmount = 10;
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.transform.tag == "Player") 
        {
            
            health health = collision.gameObject.GetComponent<health>();
            if(health != null && NetworkServer.active)
            {
                 health.Health -= attackAmount;
            }
        }
    }
}
