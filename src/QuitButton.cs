/*
 * Quit handler that logs, then calls Application.Quit, which has no effect in the editor.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{
    public void DoQuit()
    {
        Debug.Log("Quit");
        Application.Quit();
    }
}
