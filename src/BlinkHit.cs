using System.Collections;
using UnityEngine;

/// <summary>
/// Swaps the sprite material briefly to show a hit.
/// </summary>
public class BlinkHit : MonoBehaviour
{
    [Tooltip("Material to switch to during the flash.")]
    [SerializeField] private Material flashMaterial;
    [Tooltip("Duration of the flash.")]
    [SerializeField] private float duration;
    public SpriteRenderer SpriteRenderer;
    /// <summary>
    /// Holds the renderer's material instance taken in Start; Flash before Start would restore
    /// nothing.
    /// </summary>
    private Material originalMaterial;
    private Coroutine flashRoutine;

    // Start is called before the first frame update
    void Start()
    {
        // Get sprite renderer from this game object if there's none
        if (SpriteRenderer == null) { SpriteRenderer = GetComponent<SpriteRenderer>(); }
        // Copy material from sprite renderer to be able to reset it later
        originalMaterial = SpriteRenderer.material;
    }

    public void Flash()
    {
        // Start a new flash if none is running
        if(flashRoutine == null)
        {
            // A whole cycle lasts twice duration: flash on, then an equal pause where new flashes
            // are still refused.
            flashRoutine = StartCoroutine(FlashRoutine());
        }
    }

    // Flash coroutine that runs for duration
    private IEnumerator FlashRoutine()
    {
        // Swap to flash material
        SpriteRenderer.material = flashMaterial;

        // Pause execution for duration
        yield return new WaitForSeconds(duration);

        // Copy back original material.
        SpriteRenderer.material = originalMaterial;

        // Pause execution for another flash
        yield return new WaitForSeconds(duration);

        //null the coroutine. allows flashing another time.
        flashRoutine = null;
    }
}
