/*
 * Scene-wide singleton for effects: it spawns blood and explosion prefabs at given points and, in
 * Awake, indexes each child FireController by its GameObject's instance ID so WaterPumpController
 * can turn a raycast hit into the fire it damages.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.InputSystem.UI;

public class VFXManager : MonoBehaviour
{
    public AudioManager AudioManagerChannel1;
    public static VFXManager Instance { get; private set; }
    public Dictionary<int, FireController> Fires;
    public GameObject bloodVFX, bloodSplatterVFX, ExplosionVFX;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this);
        } else
        {
            Instance = this;
        }

        Fires = new Dictionary<int, FireController>();

        // Only fires under this object that exist during Awake are indexed; fires created later
        // are not in the table.
        var allfires = GetComponentsInChildren<FireController>();

        foreach (FireController fire in allfires)
        {
            Fires.Add(fire.gameObject.GetInstanceID(), fire);
        }
    }

    public void InstantiateBlood(Vector3 position)
    {
        Instantiate(bloodVFX, position, Quaternion.identity);
        Instantiate(bloodSplatterVFX, position, Quaternion.identity);
        ShakeController.Instance.ShakeCamera(7f, .5f, .25f, true);
    }

    public void InstantiateExplosionVFX(Vector3 position)
    {
        Instantiate(ExplosionVFX, position, Quaternion.identity);
    }
}
