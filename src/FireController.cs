/*
 * A fire that deals _damagePerSecond to the building every _cooldownTimer seconds while it has
 * life, and burns a player standing in its trigger. It loses life through TakeDamage, and once
 * that life is gone it is replaced by smoke at its own scale while the extinguishing sound plays.
 */
using System.Collections;
using UnityEngine;

public class FireController : MonoBehaviour
{
    
    [SerializeField] private float _damagePerSecond = 1f;
    [SerializeField] private float _playerDamage = 0.5f;
    [SerializeField] private float _cooldownTimer = 1f;
    [SerializeField] private float _lifepoints;
    
    [SerializeField] private string _playerTag = "Player";
    [SerializeField] private GameObject _smokeVFX;

    private bool _notAlreadyHappened;
    
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine( TickBuildingDamageCoroutine() );
        _notAlreadyHappened = true;
    }

    private IEnumerator TickBuildingDamageCoroutine()
    {
        while (_lifepoints > 0)
        {
            yield return new WaitForSeconds(_cooldownTimer);
            BuildingManager.Instance.BuildingController.InflictDamage(_damagePerSecond);
        }
    }

    public void TakeDamage(float damage)
    {
        // Extinguishing happens on the first call after life has reached zero, not on the call
        // that takes it there.
        if (_lifepoints <= 0)
        {
            Extinguish();
            const float volume = 10f;
            VFXManager.Instance.AudioManagerChannel1.Play(GeneralAudioManager.AudioEffects.extinguishing , 0f, false, volume);
        }
        else
        {
            // Scaled by Time.deltaTime, so damage acts as a rate: damage 2 at 60 fps removes about
            // 0.033 per call, about 2 per second of calls.
            _lifepoints -= damage*Time.deltaTime;
        }

    }
    
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag(_playerTag))
        {
            GameManager.instance.PlayerHealthSystem.TakeDamage(_playerDamage);
        }
    }

    private void Extinguish()
    {
        if (_notAlreadyHappened)
        {
            var smoke = Instantiate(_smokeVFX, transform.position, transform.rotation);
            smoke.transform.localScale = gameObject.transform.localScale;
            Destroy(gameObject);
            _notAlreadyHappened = false;
        }
        
    }

    private float DamageCalculator(WaterUnitController water)
    {
        return water.GetPression() * water.getBaseDamage() * 0.01f;
    }
}
