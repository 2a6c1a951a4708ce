using UnityEngine;

// Class for the bullet
public class Bullet : MonoBehaviour
{
    // Bullet destroy cooldown
    [SerializeField]
    private float bulletLifetime = 2f;

    // Bullet damage
    [SerializeField]
    private int bulletDamage = 5;

    // Layers which will destroy the bullet
    [SerializeField]
    private LayerMask hitLayers;

    /// <summary>
    /// Lifetime is scheduled at spawn so bullets that hit nothing are still removed after
    /// bulletLifetime seconds.
    /// </summary>
    private void Awake()
    {
        Destroy(gameObject, bulletLifetime);
    }

    private void OnTriggerEnter2D(Collider2D hitInfo)
    {
        //Destroy the bullet on specific layers
        if (CollisionUtils.CheckLayer(hitLayers, hitInfo.gameObject.layer))
        {
            //Perform health updates
            HealthSystem target = hitInfo.GetComponent<HealthSystem>();
            // Things without a HealthSystem, such as ground, just absorb the bullet.
            if (target != null)
            {
                target.TakeDamage(bulletDamage);
            }

            //Delete game object
            Destroy(gameObject);
        }
    }
}
