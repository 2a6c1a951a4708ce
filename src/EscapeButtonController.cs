using UnityEngine;

/// <summary>
/// Pause menu panel that hides itself on Awake and freezes or resumes game time when toggled.
/// </summary>
public class EscapeButtonController : MonoBehaviour
{
    private bool _currentState;
    private void Awake()
    {
        // Hiding in Awake means the panel starts closed whatever its scene state is; a panel placed
        // hidden wakes when ChangeState opens it, and stays open.
        if (_currentState) return;
        gameObject.SetActive(false);
        _currentState = false;
    }
    public void ChangeState()
    {
        // Resuming restores timeScale to 1 and pausing sets it to 0, so the two always match.
        if(_currentState)
        {
            _currentState = !_currentState;
            gameObject.SetActive(_currentState);
            Time.timeScale = 1;
        }
        else
        {
            _currentState = !_currentState;
            Time.timeScale = 0;
            gameObject.SetActive(_currentState);
        }
    }
}
