/*
 * Applies particle hits. OnEnable limits the particle system's collisions to layerMask. Each
 * collision event with another object deals dmg to the info on that object's root. If rig_boost is
 * set, the hit also pushes the object's rigidbody along the particle's direction.
 */
using System.Collections.Generic;
using UnityEngine;


public class Parcticule_Collision : MonoBehaviour
{

    public bool debug;
    List<ParticleCollisionEvent> collisionEvents;
    ParticleSystem ps;
    public LayerMask layerMask;
    public bool rig_boost;
    public float dmg = 1;
    void Awake()
    {
        ps = GetComponent<ParticleSystem>();
        collisionEvents = new List<ParticleCollisionEvent>();

    }


    void OnEnable()
    {
        // ps is set in Awake, which runs before the first OnEnable.
        if (ps != null)
        {
            var collision = ps.collision;
            collision.collidesWith = layerMask;
        }
    }

    void OnParticleCollision(GameObject other)
    {
        if (debug)
        {
            Debug.Log("Particule_Collision" + other.name);
           
        }

        // Events are written into the reused list so no list is allocated per hit, and the
        // returned count bounds the loop.
        int numCollisionEvents = ps.GetCollisionEvents(other, collisionEvents);

        for (int i = 0; i < numCollisionEvents; i++)
        {
            // Damage applies once per collision event, so three particles hitting in one call deal
            // dmg three times.
            if (other.transform.root.GetComponent<info>() != null)
            {

                Debug.Log("Info" + other.name);
                other.transform.root.GetComponent<info>().takethis(dmg);
            }
            if (rig_boost)
            {
                Rigidbody rb = other.GetComponent<Rigidbody>();
               

                if (rb)
                {
                    Vector3 pos = collisionEvents[i].intersection;
                    // The force is the particle's direction scaled to magnitude 50, applied at the
                    // contact point, so an off-center hit can also spin the body.
                    Vector3 force = collisionEvents[i].velocity.normalized * 50;
                    rb.AddForceAtPosition(force, pos);
                }
            }
        }

    }
}
