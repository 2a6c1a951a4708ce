using UnityEngine;

/// <summary>
/// Keeps the level's exit (the EndOfLevel trigger) hidden until the boss falls.
/// </summary>
public class EndOfLevelController : MonoBehaviour
{
    [SerializeField] private GameObject _endOfLevel;

    private void Awake()
    {
        _endOfLevel.SetActive(false);
    }

    // Called by BossDefeated when the boss is destroyed.
    public void Activate()
    {
        _endOfLevel.SetActive(true);
    }
}
