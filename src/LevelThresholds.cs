/*
 * A singleton that holds per-level threshold counts set in the inspector. A second instance
 * destroys its whole GameObject in Awake, and an index past the array's end reads as 0.
 */
using UnityEngine;

public class LevelThresholds : MonoBehaviour
{
    public int[] _levelThresholds;

    public static LevelThresholds Instance { get; private set; }
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
    }
    public int GetThreshold(int index)
    {
        if (index < _levelThresholds.Length)
        {
            return _levelThresholds[index];
        }

        return 0;

    }
    public int GetTotalThreshold(int index)
    {
        int totalThreshold = 0;

        // Sums entries 0 through index inclusive and stops at the array's end; e.g. thresholds
        // {3,5,2} give 8 for index 1 and 10 for index 10.
        for(int i = 0; i <= index && i < _levelThresholds.Length; i++)
        {
            totalThreshold += _levelThresholds[i];
        }

        Debug.Log("TOTAL HOSTAGES TO BE SAVED: " + totalThreshold);

        return totalThreshold;
    }
}
