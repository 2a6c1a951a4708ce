/*
 * Lets a platform or wall break. Platforms note when the player enters and destroy themselves,
 * spawning visualffect, once an eligible object stays in the trigger _timeLimit seconds after that
 * entry. Walls skip both triggers and break only through TakeDamage, which lowers _resistance by
 * _damagePerSecond per accepted hit and collapses the wall with sound and camera shake at zero.
 */
using System.Collections;
using UnityEngine;

public class CollapsingPathwayController : MonoBehaviour
{
    [SerializeField] float _timeLimit;
    [SerializeField] private string _playerTag = "Player";
    [SerializeField] private string _bulletTag = "WaterUnit";
    private float _beginning;

    [SerializeField] public GameObject visualffect;   // for when they are destroyed

    [SerializeField] bool _isTrap;

    [SerializeField] bool _isWall;

    [SerializeField] float _resistance = 50f;
    [SerializeField] private float _damagePerSecond = 10f;
    private bool _canTakeDamage = true;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (_isWall) return;
        if (collision.gameObject.CompareTag(_playerTag))
        {
            _beginning = Time.time;
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (_isWall)
        {
            return;
        }
        
        // && binds tighter than ||, so this reads (player on a trap) or any bullet; a bullet is
        // timed from the last player entry, or from zero if the player never entered.
        if (collision.transform.gameObject.CompareTag(_playerTag) && _isTrap || collision.gameObject.CompareTag(_bulletTag))
        {
            if(Time.time - _beginning >= _timeLimit) // checks if enough time has passsed 
            {
                Destroy(gameObject); // destroy the platform 
                Instantiate(visualffect, this.transform.position, this.transform.rotation);
            }
        }
            
    }

    public void TakeDamage()
    {
        if (!_isWall)
        {
            return;
        }
        StartCoroutine(Dot(_damagePerSecond));
    }

    public IEnumerator Dot(float damage)
    {
        if (_canTakeDamage)
        {
            // Hits within 0.1 s of an accepted one are ignored; with the defaults of 50 and 10,
            // five accepted hits bring the wall down.
            _canTakeDamage = false;
            _resistance -= damage;
            if (_resistance <= 0)
            {
                const float volume = 0.125f;
                GeneralAudioManager.Instance.AudioSelector.AudioManagerChannel3.Play(GeneralAudioManager.AudioEffects.crash, 0f, false, volume);
                ShakeController.Instance.ShakeCamera(7, 0.5f, 0.25f, true);
                Destroy(this.gameObject);
                Instantiate(visualffect, this.transform.position, this.transform.rotation);
            }
            yield return new WaitForSeconds(0.1f);
            _canTakeDamage = true;
        }

        yield return null;
    }
}
