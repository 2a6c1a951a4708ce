using UnityEngine;

/// <summary>
/// Heals the player once on contact, then hides and disables itself so no second trigger can heal
/// again before it is destroyed.
/// </summary>
public class HealingObject : MonoBehaviour
{
    [SerializeField] private string _playerTag = "Player"; // Tag assigned at the Player prefab.
    [SerializeField] private int healingAmount; // Amount restored.
    public AudioManager AudioManagerChannel1;
    // If the player enters the trigger and has a HealthSystem component, it heals it.
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(_playerTag))
        {
            HealthSystem playerHealth = other.GetComponent<HealthSystem>();
            if (playerHealth != null)
            {
                playerHealth.RestoreHealth(healingAmount);
                const float volume = 0.2f;
                AudioManagerChannel1.Play(GeneralAudioManager.AudioEffects.heal, 0f, false, volume);
                // Renderer, circle collider and child Light2D are all required here; a missing one
                // throws after the heal has already been applied.
                GetComponent<Renderer>().enabled = false;
                GetComponent<CircleCollider2D>().enabled = false;
                GetComponentInChildren<UnityEngine.Rendering.Universal.Light2D>().enabled = false;
                // The object is removed after 1 second, once it can't heal anyone anymore.
                Destroy(gameObject, 1f);
            }
        }
        
    }

}
