/*
 * Copies the three state flags of the BombEnemySM on this object or a parent into matching
 * Animator booleans every frame, so the animator follows the state machine. It never drives it.
 */
using UnityEngine;

public class BombEnemyAnimationStateController : MonoBehaviour
{
    [SerializeField] private BombEnemySM _sm;
    [SerializeField] private Animator _animator;
    private int _isShootingHash;
    private int _isRunningHash;
    private int _isStandingHash;

    void Awake()
    {
        _sm = GetComponentInParent<BombEnemySM>();
        _animator = GetComponent<Animator>();
        // Hashing each parameter name once here spares the per-frame SetBool calls a string
        // lookup.
        _isShootingHash = Animator.StringToHash("isShooting");
        _isRunningHash = Animator.StringToHash("isRunning");
        _isStandingHash = Animator.StringToHash("isStanding");
    }

    // Update is called once per frame
    void Update()
    {
        _animator.SetBool(_isShootingHash, _sm.IsShootingState);
        _animator.SetBool(_isRunningHash, _sm.IsRunningState);
        _animator.SetBool(_isStandingHash, _sm.IsStandingState);
    }
}
