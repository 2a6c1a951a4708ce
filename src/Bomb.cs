using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// A bomb flying a parabola from start to target, exploding where it is destroyed.
/// </summary>
public class Bomb : MonoBehaviour
{
    [Header("General Variables")]
    [SerializeField] private float bombLifetime = 3f;
    [SerializeField] private float splashDamageRange = 1.5f;
    [SerializeField] private float bombSpeed = 15f;
    [SerializeField] private float bombDamage = 15f;
    [SerializeField] private LayerMask hitLayers;

    private float _startX;
    private float _startY;
    private float _targetX;
    private float _targetY;
    private float _dist;
    private float _nextX;
    private float _baseY;
    private float _height;

    void Update()
    {
        _dist = _targetX - _startX; // Saves the difference between the initial and final X position of the shot.
        _nextX = Mathf.MoveTowards(transform.position.x, _targetX, bombSpeed * Time.deltaTime); // Mathf.MoveTowards moves the current position to the _targetX. In a way, it works like the speed
        // Linear height between start and target y, e.g. halfway along x gives the midpoint
        // height.
        _baseY = Mathf.Lerp(_startY, _targetY, (_nextX - _startX)/_dist); // This is the height of the current position when it is moving in the x axis between the target and final X.
        // Zero at both ends and largest halfway, where it equals half the distance, e.g. distance
        // 8 gives an arc peak 4 above the line.
        _height = 2 * (_nextX - _startX) * (_nextX - _targetX)/(-0.25f * _dist * _dist); // This formula generates the parabola data based on the distance from the player.
        transform.position =new Vector3(_nextX, _baseY + _height, transform.position.z); // This new position takes in account the timing and position of the current shot, generating a parabola.
        // MoveTowards lands exactly on the target, so this equality is reached.
        if (_nextX == _targetX) // When we reach the TargetX, the Shot is destroyed, causing the collider to be generated.
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Must be called right after spawning; until then all fields are zero.
    /// </summary>
    public void SetPositionParameters(Vector3 start, Vector3 target)
    {
        _startX = start.x; 
        _startY = start.y; 
        _targetX = target.x; 
        _targetY = target.y; 
    }
    
    // If the shot hits anything (Player/Walls), it is destroyed.
    void OnTriggerEnter2D(Collider2D hitInfo)
    {
        // Any trigger, not only hitLayers, ends the flight.
        Destroy(gameObject);
    }
    #region
    // When the shot is destroyed, spawn explosion VFX and deal damage to player.
    #endregion
    void OnDestroy()
    {
        // Explosion and area damage run when the bomb is destroyed in play, not when its scene unloads.
        if (!gameObject.scene.isLoaded) return;
        VFXManager.Instance.InstantiateExplosionVFX(transform.position);
        const float volume = 0.1f;
        GeneralAudioManager.Instance.AudioSelector.AudioManagerChannel3.PlayOneShot(GeneralAudioManager.AudioEffects.explosion2, volume);
        // Every HealthSystem in range on hitLayers takes damage.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, splashDamageRange, hitLayers);
        foreach (Collider2D col in colliders)
        {
            HealthSystem damage = col.GetComponent<HealthSystem>();
            if(damage != null)
            {
                damage.TakeDamage(bombDamage);
            }
        }
    }
}
