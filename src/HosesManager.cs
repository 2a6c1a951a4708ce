using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that registers the hoses under it, for the pump's refills.
/// </summary>
public class HosesManager : MonoBehaviour
{
    public static HosesManager Instance { get; private set; }
    public Dictionary<int, WaterHoseController> hoses;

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

        hoses = new Dictionary<int, WaterHoseController>();

        // Only the ones under this object are registered, keyed by GameObject instance ID, which
        // the pump uses for lookups.
        var allHoses = GetComponentsInChildren<WaterHoseController>();

        foreach (WaterHoseController hose in allHoses)
        {
            hoses.Add(hose.gameObject.GetInstanceID(), hose);
        }
    }
}
