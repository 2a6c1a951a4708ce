/*
 * Refills a WaterPumpController's pressure by _rateOfRecharge, capped at MaxPressure, at most once
 * per _cooldownTime seconds, updating the UI pressure bar and playing a reload sound on each
 * refill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterHoseController : MonoBehaviour
{
    [SerializeField]
    private float _rateOfRecharge=1f;
    
    [SerializeField]
    private float _cooldownTime = 1f;
    
    private bool _cooldown=false;

    private IEnumerator InitiateCooldown()
    {
        yield return new WaitForSeconds(_cooldownTime);
        _cooldown = false;
    }

    public void Refill(WaterPumpController pumpController)
    {
        if (!_cooldown)
        {
            // With Pressure 9.5 and the default rate of 1, the result is min(10.5, 10) = 10.
            pumpController.Pressure = System.Math.Min(pumpController.Pressure + _rateOfRecharge, pumpController.MaxPressure);
            UIManager.instance.SetPumpPressure(pumpController.Pressure);
            // Set before the coroutine starts, so repeated trigger-stay calls are ignored until
            // the coroutine clears the flag.
            _cooldown = true;

            StartCoroutine(InitiateCooldown());
            float reloadAudioVolume = 0.1f;
            float reloadAudioPitch = 1.3f;
            float reloadAudioPlayDelay = 2f;

            GameManager.instance.PlayerAudioSelector.AudioManagerChannel1.PlayOneEveryTime(GeneralAudioManager.AudioEffects.reloading,
        0.0f, false, reloadAudioVolume, reloadAudioPitch, reloadAudioPlayDelay
             
        ) ;
        }

    }
}
