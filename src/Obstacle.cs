/*
 * Handles trigger contacts for hazards. A hit from the Projectiles layer, when destructible,
 * spawns the effect and removes toDestroy or, if that is unset, the obstacle itself, then plays a
 * crash and destroys the projectile. A Player contact spawns the effect, does the same removal
 * when destructible, and reports the type to GameController.ObstacleHit; any other layer is logged
 * as an error. Awake disables the component, and trigger callbacks still run on a disabled
 * component.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public GameObject toDestroy, onDestroyEfect;
    public ObstacleType type;
    public GameController control;

    protected int bulletLayer, playerLayer;

    public int rotationOffset;
    public bool destructible = true;

    /// <summary>
    /// Values are fixed integers; ObstacleHit logs the number for types it has no case for.
    /// </summary>
    public enum ObstacleType
    {
        ObstacleTree = 0,
        ObstacleHive = 1,
        ObstacleWeb = 2,
        ObstacleStone = 3,
        ItemGold = 4,
        ItemApple = 5,
        ItemCoconut = 6,
        ItemDiamond = 7,
        ItemBongo = 8,
        Ghost = 9,
    }

    void Awake()
    {
        bulletLayer = LayerMask.NameToLayer("Projectiles");
        playerLayer = LayerMask.NameToLayer("Player");

        enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == bulletLayer)
        {
            if (destructible)
            {
                if (onDestroyEfect != null)
                {
                    GameObject go = Instantiate(onDestroyEfect) as GameObject;
                    go.transform.position = transform.position;

                    Destroy(go, 5);
                }

                if (toDestroy)
                {
                    Destroy(toDestroy);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            control.soundControl.PlayCrash();

            Destroy(other.gameObject);
        }
        else if (other.gameObject.layer == playerLayer)
        {
            if (onDestroyEfect != null)
            {
                GameObject go = Instantiate(onDestroyEfect) as GameObject;
                go.transform.position = transform.position;

                Destroy(go, 5);
            }
            
            if (destructible)
            {
                if (toDestroy)
                {
                    Destroy(toDestroy);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            control.ObstacleHit(type);
        }
        else
        {
            Debug.LogError("[Obstacle] Unindentified collider: " + other.gameObject.name);
        }
    }
}
