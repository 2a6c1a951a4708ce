using UnityEngine;

/// <summary>
/// Trigger at the end of a level that shows the success summary.
/// </summary>
public class EndOfLevel : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        // The collider must be set as a trigger for this callback to run.
        if (col.gameObject.CompareTag("Player")) //if the player enters the collider, it displays end-level summary
        {
            UIManager.instance.OnNotify("SUCCESS");

        }
    }

}
