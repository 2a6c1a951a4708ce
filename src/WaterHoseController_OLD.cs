/*
 * Older hose: each StartRefill call, for instance from PlayerController while it stays in a
 * Hose-tagged trigger, reloads the old pump by _rateOfRecharge and then ignores further calls for
 * _cooldownTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterHoseController_OLD : MonoBehaviour
{
    [SerializeField]
    private float _rateOfRecharge=1f;
    
    [SerializeField]
    private float _cooldownTime = 1f;
    
    private bool _cooldown=false;
    public void StartRefill(WaterPumpController_old waterPump)
    {
        if (!_cooldown)
        {
            Refill(waterPump);
            Debug.Log(waterPump.getMagazine());
            _cooldown = true;
            StartCoroutine(InitiateCooldown());
        }

    }



    private void Refill(WaterPumpController_old waterPump)
    {
        waterPump.reload(_rateOfRecharge);
    }


    private IEnumerator InitiateCooldown()
    {
        yield return new WaitForSeconds(_cooldownTime);
        _cooldown = false;
    }

}
