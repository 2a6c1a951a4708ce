/*
 * Fires an impulse from the CinemachineImpulseSource on this object on every frame the H key is
 * held.
 */
using Cinemachine;
using UnityEngine;

public class CinemachineShake : MonoBehaviour
{
    private CinemachineImpulseSource impulseSource;

    private void Awake()
    {
        impulseSource = transform.GetComponent<CinemachineImpulseSource>();
    }

    void shake()
    {
        impulseSource.GenerateImpulse();
    }
    void Update()
    {
       

        if (Input.GetKey(KeyCode.H))
        {
            // Invoke finds shake by its name string, so renaming the method breaks this call.
            Invoke("shake", 0f);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }
}
