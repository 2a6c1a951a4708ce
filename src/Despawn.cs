using UnityEngine;

/// <summary>
/// Kill zone: the player takes its full max health, anything else is destroyed.
/// </summary>
public class Despawn : MonoBehaviour
{
    [SerializeField] private LayerMask _playerMask;
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (CollisionUtils.CheckLayer(_playerMask, collision.gameObject.layer))
        {
            // Damage equal to maxHealth kills from any health level.
            GameManager.instance.PlayerHealthSystem.TakeDamage(GameManager.instance.PlayerHealthSystem.maxHealth);
            return;
        }
        
        //Destroys the collision to avoid a high input of colliders loaded in memory
        Destroy(collision.gameObject);
    }
}
