using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads MainMenu when something enters its 2D trigger.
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
    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("conflict");
        SceneManager.LoadScene("MainMenu");
    }
}
