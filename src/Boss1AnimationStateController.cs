/*
 * Copies the idle and running flags of the Boss1SM on this object or a parent into matching
 * Animator booleans every frame, so animation transitions follow the state machine.
 */
using UnityEngine;

public class Boss1AnimationStateController : MonoBehaviour
{
    [SerializeField] private Boss1SM _sm;
    [SerializeField] private Animator _animator;
    private int _isIdleHash;
    private int _isRunningHash;
    void Awake()
    {
        _sm = GetComponentInParent<Boss1SM>();
        _animator = GetComponent<Animator>();
        _isIdleHash = Animator.StringToHash("isIdle");
        _isRunningHash = Animator.StringToHash("isRunning");
    }
    
    // Update is called once per frame
    void Update()
    {
        _animator.SetBool(_isIdleHash, _sm.IsIdleState);
        _animator.SetBool(_isRunningHash, _sm.IsRunningState);
    }
}
