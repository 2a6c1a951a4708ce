/*
 * Each frame, copies four state flags of the PlayerStateMachine on this object or a parent into
 * matching Animator booleans. Whether more than one of them is true at once depends only on the
 * state machine.
 */
using UnityEngine;

public class PlayerAnimationStateController : MonoBehaviour
{
    [SerializeField] private PlayerStateMachine _playerStateMachine;
    [SerializeField] private Animator _animator;
    private int _isIdleHash;
    private int _isRunningHash;
    private int _isJumpingHash;
    private int _isRecoilHash;

    void Awake()
    {
        _playerStateMachine = GetComponentInParent<PlayerStateMachine>();
        _animator = GetComponent<Animator>();
        _isIdleHash = Animator.StringToHash("isIdle");
        _isRunningHash = Animator.StringToHash("isRunning");
        _isJumpingHash = Animator.StringToHash("isJumping");
        _isRecoilHash = Animator.StringToHash("isRecoil");
    }
    
    // Update is called once per frame
    void Update()
    {
        _animator.SetBool(_isIdleHash, _playerStateMachine.IsIdleState);
        // The IsRunState property feeds the isRunning parameter, so their names differ.
        _animator.SetBool(_isRunningHash, _playerStateMachine.IsRunState);
        _animator.SetBool(_isJumpingHash, _playerStateMachine.IsJumpingState);
        _animator.SetBool(_isRecoilHash, _playerStateMachine.IsRecoilState);
    }
}
