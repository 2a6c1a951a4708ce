using UnityEngine;

/// <summary>
/// Base of the enemies' and bosses' state machines: it runs the current state every frame and
/// every physics step.
/// </summary>
public class StateMachine : MonoBehaviour
{
    // The player's transform, taken from the GameManager when not set in the scene.
    public Transform Player;
    public AudioManager AudioManagerChannel1;

    protected BaseState currentState;

    public BaseState CurrentState
    {
        get { return currentState; }
    }

    // The subclasses build their states in their own Awake, so they exist here.
    protected virtual void Start()
    {
        if (Player == null)
        {
            Player = GameManager.instance.PlayerTrasform;
        }

        currentState = GetInitialState();
        if (currentState != null)
        {
            currentState.Enter();
        }
    }

    protected virtual void Update()
    {
        if (currentState != null)
        {
            currentState.UpdateLogic();
        }
    }

    protected virtual void FixedUpdate()
    {
        if (currentState != null)
        {
            currentState.UpdatePhysics();
        }
    }

    public void ChangeState(BaseState newState)
    {
        if (currentState != null)
        {
            currentState.Exit();
        }

        currentState = newState;
        currentState.Enter();
    }

    // Each machine returns the state it starts in.
    protected virtual BaseState GetInitialState()
    {
        return null;
    }
}
