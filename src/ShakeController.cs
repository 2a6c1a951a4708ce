using Cinemachine;
using UnityEngine;

/// <summary>
/// Drives the Perlin noise of the Cinemachine virtual camera on this object; amplitude and frequency
/// are set per shake.
/// </summary>
public class ShakeController : MonoBehaviour
{
    public static ShakeController Instance { get; private set; }
    private CinemachineBasicMultiChannelPerlin shakeControl;

    [SerializeField] private Vector3 _shakePosition; // Original Camera position.
    [SerializeField] private float _shakeAmplitude; // Amplitude Gain default value per shake.
    [SerializeField] private float _shakeFrequency; // Frequency Gain default value per shake.
    private float _shakeTimer; // Shake duration.

    private void Awake()
    {
        // Fetched before the singleton check, so a duplicate still needs a virtual camera with a
        // Perlin noise component.
        shakeControl = GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        if (Instance != null && Instance != this)
        {
            // Only this component is destroyed, not the camera object it sits on.
            Destroy(this); // only have one instance of singleton 
        }
        else
        {
            Instance = this;
        }
    }

    void Update()
    {
        Shake();
    }

    // Controls the shake logic.
    private void Shake()
    {
        if (_shakeTimer > 0) // If the shake is still happening.
        {
            _shakeTimer -= Time.deltaTime;
            if (_shakeTimer <= 0)
            {
                ResetShakeCamera(); // If shake timer finished, resets it to default values again.
            }
        }
    }

    // Resets Camera to default values (NO SHAKE).
    private void ResetShakeCamera()
    {
        shakeControl.m_AmplitudeGain = 0;
        shakeControl.m_FrequencyGain = 1;
    }

    // Camera shake controller, you can give modified values.
    public void ShakeCamera(float amplitude, float frequency, float time, bool priority = false)
    {
        // A non-priority request during a running shake is dropped, not queued.
        if (_shakeTimer <= 0 || priority == true) // Adds a priority value to potentially interrupt the current shake.
        {
            shakeControl.m_AmplitudeGain = amplitude;
            shakeControl.m_FrequencyGain = frequency;
            _shakeTimer = time;
        }
    }
}
