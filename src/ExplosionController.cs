using UnityEngine;
using UnityEngine.Rendering.Universal;

public class ExplosionController : MonoBehaviour
{
    [SerializeField]
    private float _duration = 0.9f;

    // Start is called before the first frame update
    void Start()
    {
        // The object removes itself after _duration seconds, 0.9 by default.
        Destroy(gameObject, _duration);
    }

    
}
