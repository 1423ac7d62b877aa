/*
 * Fires a hitscan ray from fpsCam on Fire1, damages target and health components on whatever it
 * hits, and spawns a short-lived impact effect.
 */
using UnityEngine;
using Mirror;

public class gun : MonoBehaviour
{   
    public float damage = 10f;
    public float range = 100f;
    public float firerate = 2f;

    public FireMethod fireMethod;

    public Camera fpsCam;
    public GameObject impactEffect;

    float nextTimeToFire = 0f;

    public void Update()
    {   

        if (fireMethod == FireMethod.onHold)
        {
            if (Input.GetButton("Fire1") && Time.time >= nextTimeToFire)
            {
                // A firerate of 2 gives one shot every 0.5 seconds while the button is held.
                nextTimeToFire = Time.time + 1f / firerate;
                Shoot();
            }
        }
        else if(fireMethod == FireMethod.SemiAutomatic)
        {
            // Fires once per press, with no rate limit.
            if (Input.GetButtonDown("Fire1"))
            {
                Shoot();
            }
        }
    }

    public void Shoot()
    {
        RaycastHit hit;
        if (Physics.Raycast(fpsCam.transform.position, fpsCam.transform.forward, out hit, range))
        {

            target target = hit.transform.GetComponent<target>();
            health health = hit.transform.GetComponent<health>();
            // Both damage calls are server Commands that any client may invoke, and an object with
            // both components takes damage from each.
            if (target != null)
            {
                target.TakeDamage(damage);
            }
            if (health != null)
            {
                health.takeDamage(damage);
            }
            // Created with Instantiate only, so only this instance shows it, and it is destroyed
            // after one second.
            GameObject impactGO = Instantiate(impactEffect, hit.point, Quaternion.LookRotation(hit.normal));
            Destroy(impactGO, 1f);
        }
    }
}
