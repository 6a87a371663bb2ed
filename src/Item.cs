/*
 * Collectible variant of Obstacle with its own Awake and trigger handler: it stays enabled so
 * Update spins it 30 degrees per second, reacts only to the player, and reports its type to
 * ObstacleHit. Gold then rises at 20 units per second, other items shrink through iTween, and the
 * object is destroyed after three seconds.
 */
using UnityEngine;

public class Item : Obstacle
{
    Transform t;
    bool collected;
    Vector3 rotation;

    void Awake()
    {
        t = transform;
        bulletLayer = LayerMask.NameToLayer("Projectiles");
        playerLayer = LayerMask.NameToLayer("Player");
        enabled = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == playerLayer)
        {
            control.ObstacleHit(type);

            if (toDestroy)
            { Destroy(toDestroy); }

            if (type != ObstacleType.ItemGold)
            {
                iTween.ScaleBy(gameObject, new Vector3(0.01f, 0.01f, 0.01f), 0.5f);
            }
            else { collected = true; }
            Destroy(gameObject, 3);
        }
    }

    void Update()
    {
        rotation.y += 30 * Time.deltaTime;
        t.localEulerAngles = rotation;

        if (collected)
        {
            t.position += new Vector3(0, Time.deltaTime * 20, 0);
        }
    }
}
