using UnityEngine;

public class BossDefeated : MonoBehaviour
{
    [SerializeField] private EndOfLevelController _endOfLevelController;
    /// <summary>
    /// Fires when the boss is destroyed in play, not when its scene unloads.
    /// </summary>
    private void OnDestroy()
    {
        if (_endOfLevelController != null && gameObject.scene.isLoaded)
        {
            _endOfLevelController.Activate();
        }
    }
}
