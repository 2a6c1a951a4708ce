using UnityEngine.InputSystem;

/// <summary>
/// Stands for the class Unity generates from the pause input-actions asset: one map, Pause, with
/// one action, PauseGame.
/// </summary>
public class PauseAction
{
    public PauseActions Pause { get; private set; }

    public PauseAction()
    {
        Pause = new PauseActions();
    }

    // The action only reports presses while enabled.
    public void Enable()
    {
        Pause.PauseGame.Enable();
    }

    public void Disable()
    {
        Pause.PauseGame.Disable();
    }

    /// <summary>
    /// The Pause map; UIManager listens to PauseGame's performed event.
    /// </summary>
    public class PauseActions
    {
        public InputAction PauseGame = new InputAction("PauseGame");
    }
}
