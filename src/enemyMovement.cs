/*
 * Steers a physics-driven enemy toward a point it picks by raycasting a fan around itself. Each
 * interpolationPeriod seconds it turns and pushes toward the nearest Player-tagged object, then
 * picks a new target with look. That target is the first player a ray hits, otherwise the farthest
 * hit point. Every frame in between, it keeps turning toward and pushing at that stored target.
 */
using UnityEngine;


public class enemyMovement : MonoBehaviour
{
    // This code makes it so that the enemy looks at the player that
    // walks into its line of sight.

    public Vector3[] raycastHits;
    public float Range = 10f;
    public float speed = 100f;
    public int rayCastCuts = 24;
    public int radius = 90;
    public Vector3 target;
    public float interpolationPeriod = 1.0f;
    public float time;
    private float distanceFromPoint = 1;

    // Start is called before the first frame update
    void Start()
    {
        movement(pickPlayer().position);
        target = look();
    }

    private Vector3 look()
    {
        Vector3 holder = new Vector3(0, 0, 0);
        raycastHits = new Vector3[rayCastCuts];
        RaycastHit hit;
        float distance = 0f;
        for (int i = 0; i < rayCastCuts; i++)
        {
            // With radius 90 and rayCastCuts 24, integer division gives 135 + 3i degrees, so the
            // rays span 135 to 204. Because movement faces the enemy away from its target, 180 is
            // the travel direction.
            if (Physics.Raycast(transform.position, Quaternion.Euler(0, 180 - radius / 2 + i * (radius / rayCastCuts), 0) * transform.forward, out hit, Range))
            {
                   
                raycastHits[i] = hit.point;

                if (hit.distance > distance)
                {
                    distance = hit.distance;
                    holder = hit.point;
                }

                if (hit.transform.tag == "Player")
                {
                    return hit.point;
                }
            }
        }
        // Stays the zero vector when no ray hits anything.
        return holder;
    }

    private void movement(Vector3 target)
    {
        // Yaw in degrees from +z toward +x. A target straight along +x gives 90, so forward faces
        // -x and the -forward push moves toward +x.
        float angle = Mathf.Atan2(target.x - transform.position.x, target.z - transform.position.z) * 180 / Mathf.PI;
        transform.localRotation = Quaternion.Euler(0f, angle - 180, 0f);
        GetComponent<Rigidbody>().AddRelativeForce(-Vector3.forward * speed);
    }

    private void Update()
    {
        movement(target);

        distanceFromPoint = Mathf.Sqrt(Mathf.Pow((target.x - transform.position.x), 2)
                                        + Mathf.Pow((target.z - transform.position.z), 2));

        time += Time.deltaTime;
        if (time >= interpolationPeriod)
        {
            movement(pickPlayer().position);
            target = look();
            
            // Subtracting keeps the overshoot, so a time of 1.03 leaves 0.03.
            time -= interpolationPeriod;
        }
    }

    private void OnDrawGizmos()
    {
        for (int i = 0; i < raycastHits.Length; i++)
        {
            Gizmos.DrawSphere(raycastHits[i], 1f);
        }
    }

    private Transform pickPlayer()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        float closest = 99999;
        // Needs at least one Player-tagged object, and players[0] is the fallback.
        Transform target = players[0].GetComponent<Transform>();
        for (int i = 0; i < players.Length; i++)
        {
            float distance = Mathf.Sqrt(Mathf.Pow((players[i].transform.position.x - transform.position.x), 2)
                                        + Mathf.Pow((players[i].transform.position.z - transform.position.z), 2));
            if (distance < closest)
            {
                closest = distance;
                target = players[i].transform;
            }
        }

        return target;
    }

}
