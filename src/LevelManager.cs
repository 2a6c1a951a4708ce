/*
 * Keeps a single LevelManager by destroying the GameObject of any later duplicate, and forwards
 * each rescued person to UIManager's hostage count.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance { get; private set; }
    
    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }

        else
        {
            Instance = this;
        }
    }

    public void AddOnePersonSaved()
    {
        UIManager.instance.SaveHostage();
    }
}
