using UnityEngine;

/// <summary>
/// Health of the player, the enemies and the bosses. The player's health is mirrored on the UI
/// health bar; anything else bleeds, counts as a kill and is destroyed at zero.
/// </summary>
public class HealthSystem : MonoBehaviour
{
    public float maxHealth = 100f;
    public float currentHealth;
    // Set by Boss1's shield while the player is close.
    public bool isInvulnerable;

    [SerializeField] private string _playerTag = "Player";

    private bool _isPlayer;
    private BlinkHit _blinkHit;
    // Destroy only takes effect at the end of the frame, so this keeps a dying enemy from being
    // counted twice.
    private bool _isDead;

    private void Awake()
    {
        currentHealth = maxHealth;
        _isPlayer = CompareTag(_playerTag);
        // Not every object flashes when hit.
        _blinkHit = GetComponent<BlinkHit>();
    }

    private void Start()
    {
        if (_isPlayer)
        {
            UIManager.instance.InitializeHealthBar(maxHealth);
        }
    }

    public void TakeDamage(float damage)
    {
        if (isInvulnerable || _isDead)
        {
            return;
        }

        if (_blinkHit != null)
        {
            _blinkHit.Flash();
        }

        // Clamped at 0, like the health bar.
        currentHealth = Mathf.Max(currentHealth - damage, 0f);

        if (_isPlayer)
        {
            // The UI opens the FAILURE menu when the bar reaches zero.
            UIManager.instance.DamagePlayer(damage);
        }
        else if (currentHealth <= 0f)
        {
            _isDead = true;
            VFXManager.Instance.InstantiateBlood(transform.position);
            UIManager.instance.EnemyKilled();
            // A boss's BossDefeated.OnDestroy then shows the level's exit.
            Destroy(gameObject);
        }
    }

    // Called every frame while water hits, so the damage is per second.
    public void TakeDamageOverTime(float damage)
    {
        TakeDamage(damage * Time.deltaTime);
    }

    public void RestoreHealth(int amount)
    {
        currentHealth = Mathf.Min(currentHealth + amount, maxHealth);

        if (_isPlayer)
        {
            UIManager.instance.SetPlayerHealth(currentHealth);
        }
    }
}
