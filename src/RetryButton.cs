using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reloads the active scene by its build index, so the scene must be in the build settings.
/// </summary>
public class RetryButton : MonoBehaviour
{
    public void DoRetry()
    {
        Debug.Log("Retry");
        // Closing the failure menu resumes time and audio before the reload, as Reload does.
        UIManager.instance.OnNotify("CLOSEALL");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
