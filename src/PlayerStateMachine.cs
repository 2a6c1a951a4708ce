using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Holds the player's components, runs the current state every frame and then moves the character
/// controller by the velocity the states have set.
/// </summary>
public class PlayerStateMachine : MonoBehaviour
{
    //           //
    // VARIABLES //
    //           //
    private PlayerStateFactory _states;
    private PlayerInput _playerInput;

    public PlayerInputManager PlayerInputManager { get; private set; }
    public CharacterController2D CharacterController { get; private set; }
    public MovementLogic MovementLogic { get; private set; }
    public JumpLogic JumpLogic { get; private set; }
    public GravityLogic FallLogic { get; private set; }
    public RecoilLogic RecoilLogic { get; private set; }
    // Only on some players; where it is missing the chaotic state is never entered.
    public ChaoticFireLogic ChaoticFireLogic { get; private set; }
    public AudioSelector AudioSelector { get; private set; }
    public WaterPumpController PumpController { get; private set; }

    public float CurrentVelocityX { get; set; }
    public float CurrentVelocityY { get; set; }

    // Kept in step by the states, for the animator and the pump to read.
    public bool IsIdleState { get; set; }
    public bool IsRunState { get; set; }
    public bool IsJumpingState { get; set; }
    public bool IsRecoilState { get; set; }

    public PlayerBaseState CurrentState { get; set; }

    //                          //
    // UNITY'S BASE LIFE METHOD //
    //                          //
    void Awake()
    {
        _playerInput = GetComponent<PlayerInput>();
        PlayerInputManager = GetComponent<PlayerInputManager>();
        CharacterController = GetComponent<CharacterController2D>();
        MovementLogic = GetComponent<MovementLogic>();
        JumpLogic = GetComponent<JumpLogic>();
        FallLogic = GetComponent<GravityLogic>();
        RecoilLogic = GetComponent<RecoilLogic>();
        ChaoticFireLogic = GetComponent<ChaoticFireLogic>();
        AudioSelector = GetComponent<AudioSelector>();
        // The pump is a child object.
        PumpController = GetComponentInChildren<WaterPumpController>();
    }

    void Start()
    {
        // Nothing else works out gravity and the jump speeds, so it is done once here.
        FallLogic.CalculateGravity();

        _states = new PlayerStateFactory(this);
        CurrentState = _states.Grounded();
        CurrentState.EnterStates();
    }

    void Update()
    {
        // The pump overflowing, not any state, decides when the chaotic state starts and ends.
        if (ChaoticFireLogic != null)
        {
            bool isChaotic = CurrentState is PlayerChaoticState;
            if (ChaoticFireLogic.OutOfLimit && !isChaotic)
            {
                ChangeState(_states.Chaotic());
            }
            else if (!ChaoticFireLogic.OutOfLimit && isChaotic)
            {
                ChangeState(CharacterController.Collisions.ColDown ? _states.Grounded() : _states.Falling());
            }

            // The chaotic state does nothing per frame, so its random push is applied here.
            if (CurrentState is PlayerChaoticState)
            {
                ChaoticFireLogic.CalculateChaoticFire();
                ChaoticFireLogic.IncreaseHorizontalMovement();
                ChaoticFireLogic.IncreaseVerticalMovement();
            }
        }

        CurrentState.UpdateStates();
        CharacterController.Move(new Vector2(CurrentVelocityX, CurrentVelocityY) * Time.deltaTime);
    }

    //                 //
    // PUBLIC METHODS  //
    //                 //
    public void Stop()
    {
        // We disable the inputs of the input system.
        _playerInput.DeactivateInput();
    }

    public void Resume()
    {
        _playerInput.ActivateInput();
    }

    //                 //
    // PRIVATE METHODS //
    //                 //
    private void ChangeState(PlayerBaseState newState)
    {
        // Same order as PlayerBaseState.SwitchState: the old state and its substate exit first.
        CurrentState.ExitStates();
        newState.EnterStates();
        CurrentState = newState;
    }
}
