using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads MainMenu on a 3D trigger enter; 2D colliders never call OnTriggerEnter.
/// </summary>
public class EndGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("conflict");
        SceneManager.LoadScene("MainMenu");
    }
}
