using UnityEngine;

public class BossDefeated : MonoBehaviour
{
    [SerializeField] private EndOfLevelController _endOfLevelController;
    /// <summary>
    /// Fires on any destruction, including scene unload.
    /// </summary>
    private void OnDestroy()
    {
        if (_endOfLevelController != null)
        {
            _endOfLevelController.Activate();
        }
    }
}
