using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton holding the level's building and registering the platforms and walls under it,
/// for the pump's hits.
/// </summary>
public class BuildingManager : MonoBehaviour
{
    public static BuildingManager Instance { get; private set; }
    public Dictionary<int, CollapsingPathwayController> Platforms;

    // The level's building, which the fires damage; set in the scene.
    public BuildingController BuildingController;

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

        Platforms = new Dictionary<int, CollapsingPathwayController>();

        // Only the ones under this object are registered, keyed by GameObject instance ID, which
        // the pump uses for lookups.
        var allPlatforms = GetComponentsInChildren<CollapsingPathwayController>();

        foreach (CollapsingPathwayController platform in allPlatforms)
        {
            Platforms.Add(platform.gameObject.GetInstanceID(), platform);
        }
    }
}
