using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that registers the health of the enemies under it, for the pump's hits.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    public static EnemyManager Instance { get; private set; }
    public Dictionary<int, HealthSystem> Enemies;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // Only the component is destroyed; the duplicate still fills its own map below.
            Destroy(this);
        } else
        {
            Instance = this;
        }

        Enemies = new Dictionary<int, HealthSystem>();

        // Only the ones under this object are registered, keyed by GameObject instance ID, which
        // the pump uses for lookups.
        var allEnemies = GetComponentsInChildren<HealthSystem>();

        foreach (HealthSystem enemy in allEnemies)
        {
            Enemies.Add(enemy.gameObject.GetInstanceID(), enemy);
        }
    }
}
