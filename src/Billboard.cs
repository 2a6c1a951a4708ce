using UnityEngine;

/// <summary>
/// Turns this object to face the camera every frame.
/// </summary>
public class Billboard : MonoBehaviour
{
    // Update is called once per frame
    private void Update()
    {
        transform.LookAt(Camera.main.transform);
    }
}
