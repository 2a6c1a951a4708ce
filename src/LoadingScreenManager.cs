using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene singleton that shows the loading panel while the next scene loads in the background.
/// </summary>
public class LoadingScreenManager : MonoBehaviour
{
    public static LoadingScreenManager instance { get; private set; }

    [SerializeField] private GameObject _loadingScreen;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        }

        // The panel stays hidden until a load begins.
        _loadingScreen.SetActive(false);
    }

    public void BeginLoading(int buildIndex)
    {
        _loadingScreen.SetActive(true);

        StartCoroutine(LoadSceneCoroutine(buildIndex));
    }

    private IEnumerator LoadSceneCoroutine(int buildIndex)
    {
        AsyncOperation loadingOperation = SceneManager.LoadSceneAsync(buildIndex);

        // The panel shows until the new scene replaces this one.
        while (!loadingOperation.isDone)
        {
            yield return null;
        }
    }
}
