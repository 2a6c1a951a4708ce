using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that registers the hostages under it, for the pump's pushes.
/// </summary>
public class NPCManager : MonoBehaviour
{
    public static NPCManager Instance { get; private set; }
    public Dictionary<int, NPCStateMachine> NPCs;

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

        NPCs = new Dictionary<int, NPCStateMachine>();

        // Only the ones under this object are registered, keyed by GameObject instance ID, which
        // the pump uses for lookups.
        var allNPCs = GetComponentsInChildren<NPCStateMachine>();

        foreach (NPCStateMachine npc in allNPCs)
        {
            NPCs.Add(npc.gameObject.GetInstanceID(), npc);
        }
    }
}
