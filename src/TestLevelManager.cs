/*
 * Drives the UI on its own for testing. Awake starts a level with three values of 100, and single
 * key presses then send UI notifications or apply fixed changes of five units to player health,
 * pressure and building.
 */
using UnityEngine;
//Script to test UI on an empty scene.
public class TestLevelManager : MonoBehaviour
{
    void Awake()
    {
        UIManager.instance.StartLevel(100f, 100f, 100f);
    }
    private void Update() 
    {
        // Each key acts once per press, because GetKeyDown is true only on the frame the key goes
        // down.
        if(Input.GetKeyDown(KeyCode.F))
        {
            UIManager.instance.OnNotify("FAILURE");
        }
        if(Input.GetKeyDown(KeyCode.S))
        {
            UIManager.instance.OnNotify("SUCCESS");
        }
        if(Input.GetKeyDown(KeyCode.Space)) // damage hp
        {
            UIManager.instance.DamagePlayer(5f);
        }
        if(Input.GetKeyDown(KeyCode.P)) // Pressure
        {
            UIManager.instance.DecreasePressure(5f);
        }
        if(Input.GetKeyDown(KeyCode.B)) // Damage score
        {
            UIManager.instance.DamageBuilding(5f);
        }
        if(Input.GetKeyDown(KeyCode.H))
        {
            UIManager.instance.SaveHostage();
        }
        if(Input.GetKeyDown(KeyCode.E)) // Enemy Killed
        {
            UIManager.instance.EnemyKilled();
        }
    }
}
