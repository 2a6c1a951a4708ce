/*
 * Runs the player's water pump each frame in a fixed order: tune particle lifetime and speed from
 * Pressure, clamp Pressure to MinPressure..MaxPressure, start pressure loss or gain coroutines,
 * toggle stream and recoil particles, then cast the damage ray. Pressure drains while fire is held
 * or the player is in recoil and refills when fire is released, with each change mirrored to
 * UIManager's pressure bar. The ray follows the aim direction from about _hitDelay earlier and
 * hands hits to enemy, NPC, platform or fire lookups by instance ID. IsShooting is set here for
 * the hose refill trigger to read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterPumpController : MonoBehaviour
{
    /// <summary>
    /// Multiplied by the current Pressure for each enemy or fire hit, so 2 at pressure 10 passes
    /// 20.
    /// </summary>
    [SerializeField]
    private float damageAmount = 2f;
    [SerializeField]
    private float pushForceAmount = 2f;
    /// <summary>
    /// Extra world units added to the pressure-based ray length, so pressure 10 reaches 11 units.
    /// </summary>
    [SerializeField]
    private float _distanceTreshold = 1f;

    private float _hitDelay = 0.2f;

    [SerializeField]
    private ParticleSystem _waterStream, _waterSpray, _waterSprayWide, _waterFoam, _waterRecoil;

    //Particles
    private ParticleSystem.MainModule StreamMain, SprayMain, SprayWideMain, FoamMain, RecoilMain;
    
    //Sound
    public AudioManager AudioManagerChannel1;


    //lifetimes
    public float StreamLifetime, SprayLifetime, SprayWideLifetime;
    public string PlatformTag = "Platform";

    /// <summary>
    /// One aim direction is enqueued per shooting frame and one dequeued per ray once _hitDelay has
    /// passed, so each ray uses the aim from roughly _hitDelay earlier.
    /// </summary>
    private Queue<Vector2> pumpInput = new Queue<Vector2>();

    //Raycast
    public Transform ShootingPoint;
    private PlayerInputManager _playerInput;
    /// <summary>
    /// Overwritten with Pressure by every SetWaterStreamParam call, then extended by
    /// _distanceTreshold just before the raycast.
    /// </summary>
    private float _shootingPressureDistance;
    public LayerMask ObstacleLayer, EnemyLayer, NPCLayer, FireLayer;

    //PlayerState
    private PlayerStateMachine _player;

    //Pressure
    public float Pressure = 10, MinPressure = 4, MaxPressure = 10, MinRecoilPressure = 6;
    /// <summary>
    /// Gate so only one DecreasePressureOverTime run per _lossPressureRate seconds changes
    /// Pressure, even though one is started each frame.
    /// </summary>
    private bool _canDecreasePressure = true;
    [SerializeField]
    private float _lossPressureRate = 0.1f, _lossPressureAmount = 0.2f;
    private bool _canIncreasePressure = true;
    [SerializeField]
    private float _gainPressureRate = 0.1f, _gainPressureAmount = 0.6f, _gainPressureMinAmount = 0.05f;

    //Refill
    private WaterPumpRefill _pumpRefill;

    /// <summary>
    /// Time.time when the current burst started; rays begin once Time.time passes it by more than
    /// _hitDelay.
    /// </summary>
    private float _hitTime;
    private bool _isLastFirePressed;

    #region Initialization
    private void CheckRefsObject()
    {
        if (_waterFoam == null || _waterSpray == null || _waterSprayWide == null || _waterStream == null)
        {
            Debug.LogError("WaterPrefabs not attached");
        }

    }

    /// <summary>
    /// Spray, wide spray and foam always switch together; the isPlaying checks let this run every
    /// frame without restarting systems already in the wanted state.
    /// </summary>
    private void EnableDisableWaterVFX(bool enable)
    {
        if (enable)
        {
            if(!_waterSpray.isPlaying)
            {
                _waterSpray.Play();
            }

            if (!_waterSprayWide.isPlaying)
            {
                _waterSprayWide.Play();
            }

            if (!_waterFoam.isPlaying)
            {
                _waterFoam.Play();
            }
        }
        else
        {
            if (_waterSpray.isPlaying)
            {
                _waterSpray.Stop();
            }

            if (_waterSprayWide.isPlaying)
            {
                _waterSprayWide.Stop();
            }

            if (_waterFoam.isPlaying)
            {
                _waterFoam.Stop();
            }
        }
    }
    private void Awake()
    {
        //Get refs
        _player = GetComponentInParent<PlayerStateMachine>();
        _pumpRefill = GetComponentInParent<WaterPumpRefill>();
        _playerInput = GetComponentInParent<PlayerInputManager>();

        CheckRefsObject();

        //TurnOffWaterVFX
        EnableDisableWaterVFX(false);
        ManageWaterVFX(_waterRecoil, _player.IsRecoilState);

        //Sets all of the particle MainModules
        StreamMain = _waterStream.main;
        SprayMain = _waterSpray.main;
        SprayWideMain = _waterSprayWide.main;
        FoamMain = _waterFoam.main;
        RecoilMain = _waterRecoil.main;

        
    }

    #endregion

    /// <summary>
    /// Sets lifetime so particles travel about Pressure units before dying: with Pressure 10 and a
    /// minimum start speed of 20, minimum lifetime is 0.5 s plus addedLifetimeMin, and maximum is
    /// that plus addedLifetimeMax.
    /// </summary>
    private void SetWaterStreamParam(ref ParticleSystem.MainModule psMain, float addedLifetimeMin = 0f, float addedLifetimeMax = 0f) 
    {
        _shootingPressureDistance = Pressure;


        ParticleSystem.MinMaxCurve lifetimePS = psMain.startLifetime;
        ParticleSystem.MinMaxCurve startSpeedPS = psMain.startSpeed;
        // Only the lower bound of the start speed is read, so a two-constant speed range is sized
        // by its slowest value.
        float streamMinLifetime = _shootingPressureDistance / startSpeedPS.constantMin + addedLifetimeMin;
        
        lifetimePS.constantMin = streamMinLifetime;
        lifetimePS.constantMax = lifetimePS.constantMin + addedLifetimeMax;

        psMain.startLifetime = lifetimePS;

        // Higher pressure plays the systems faster: Pressure 4 gives 0.5, and Pressure 10 gives
        // 1.1, clamped to 1.
        psMain.simulationSpeed = Mathf.Clamp((_shootingPressureDistance / 10) + 0.1f, 0.2f, 1f);
    }

    private void UpdateWaterElements()
    {
        //Stream Width
        SetWaterStreamParam(ref StreamMain, 0, 0.1f);

        //Water Spray
        SetWaterStreamParam(ref SprayMain, 0f, 0.1f);

        //Water SprayWide
        SetWaterStreamParam(ref SprayWideMain, 0.6f, 0.5f);

        //Water Foam
        SetWaterStreamParam(ref FoamMain, 0, 0.1f);

        //Water Recoil
        SetWaterStreamParam(ref RecoilMain, 0f, 0.1f);
    }

    private void Update()
    {
        UpdateWaterElements();
        // Clamps Pressure into MinPressure..MaxPressure, 4 to 10 by default, so 10.3 becomes 10.
        WaterPressureBounds();

        DecreasePressure();
        IncreasePressure();

        // The main stream shows only while fire is held and the player is not in recoil; recoil
        // has its own particle system.
        ManageWaterVFX(_waterStream, _playerInput.IsFirePressed && !_player.IsRecoilState);
        ManageWaterVFX(_waterRecoil, _player.IsRecoilState);

        RaycastShoot();
    }

    private void ManageWaterVFX(ParticleSystem ps, bool condition)
    {
        if (condition && !ps.isEmitting)
        {
            ps.Play();
        }
        else if (!condition && ps.isPlaying)
        {
            ps.Stop();
        }
    }

    public bool IsShooting
    { get; set;  }

    #region Shooting

    private void RaycastShoot()
    {

        //Shooting effects
        if (_playerInput.IsFirePressed || _player.IsRecoilState )
        {
            EnableDisableWaterVFX(true);

            if(!_isLastFirePressed)
            {
                _isLastFirePressed = true;
                _hitTime = Time.time;
            }

            IsShooting = true;
            float waterVolume = 0.10f;

            //play the water Audio the first time (it gets Played more the once, over)
            AudioManagerChannel1.PlayOneAtATime(GeneralAudioManager.AudioEffects.water, 0f, true, waterVolume, 1.0f);

            //Queue the last shoot vectors so that for distance stay consistent with projected pressure
            //otherwise you hit something 2.1m away when pressure force the player
            //to stay at 1.8m
            pumpInput.Enqueue(GetComponent<RotatePump>().pumpDir);
            
            // During the first _hitDelay seconds directions are only queued; at 60 fps about 12
            // pile up, and afterwards one in, one out keeps that backlog fixed.
            if(!_isLastFirePressed || ((Time.time - _hitTime) <= _hitDelay)) 
            {
                return;
            }
            _shootingPressureDistance += _distanceTreshold;


            Vector2 shootingVector = pumpInput.Dequeue();
            // Only colliders on ObstacleLayer are hit, so a target must also be on a layer in that
            // mask; the first hit blocks anything behind it.
            RaycastHit2D result = Physics2D.Raycast(ShootingPoint.position, shootingVector, _shootingPressureDistance, ObstacleLayer);
            Vector2 endPoint = ShootingPoint.position + (Vector3)shootingVector * _shootingPressureDistance;
            Debug.DrawLine(ShootingPoint.position, endPoint);

            if (result)
            {
                // Checks run in the order enemy layer, NPC layer, platform tag, fire layer, and
                // the first match decides the effect.
                if (CollisionUtils.CheckLayer(EnemyLayer, result.collider.gameObject.layer))
                {
                    HealthSystem enemy;
                    EnemyManager.Instance.Enemies.TryGetValue(result.collider.gameObject.GetInstanceID(), out enemy);
                    enemy.TakeDamageOverTime(damageAmount * Pressure);
                }
                else if (CollisionUtils.CheckLayer(NPCLayer, result.collider.gameObject.layer))
                {
                    NPCStateMachine npc;
                    NPCManager.Instance.NPCs.TryGetValue(result.collider.gameObject.GetInstanceID(), out npc);
                    npc.Push(pushForceAmount, shootingVector);
                }
                else if (result.collider.gameObject.CompareTag(PlatformTag))
                {
                    CollapsingPathwayController platform;
                    BuildingManager.Instance.Platforms.TryGetValue(result.collider.gameObject.GetInstanceID(), out platform);
                    platform.TakeDamage();
                }
                else if(CollisionUtils.CheckLayer(FireLayer, result.collider.gameObject.layer))
                {
                    FireController fire;
                    VFXManager.Instance.Fires.TryGetValue(result.collider.gameObject.GetInstanceID(), out fire);
                    fire.TakeDamage(damageAmount * Pressure);
                }
            }


        }
        else
        {
            IsShooting = false;
            AudioManagerChannel1.Stop();
            // Clearing the queue makes the next burst start with the _hitDelay wait and no stale
            // aim directions.
            pumpInput.Clear();
            EnableDisableWaterVFX(false);
            _isLastFirePressed = false;
        }
    }

    /// <summary>
    /// Pressure mode needs both inputs held and Pressure strictly above MinRecoilPressure, so
    /// exactly 6 is not enough by default.
    /// </summary>
    public bool IsPressureModeAvailable()
    {
        return _playerInput.IsPressureFirePressed && 
            _playerInput.IsPumpMovementPressed && 
            Pressure > MinRecoilPressure;
    }
    #endregion

    #region Pressure

    private void DecreasePressure()
    {
        if(_playerInput.IsFirePressed || _player.IsRecoilState)
        {
            StartCoroutine(DecreasePressureOverTime());
        }
    }

    /// <summary>
    /// When fire is released, pressure refills toward MaxPressure; if pressure fire is held
    /// instead, it only refills toward MinRecoilPressure.
    /// </summary>
    private void IncreasePressure()
    {
        if(!_playerInput.IsFirePressed && !_playerInput.IsPressureFirePressed)
        {
            StartCoroutine(IncreasePressureOverTime(MaxPressure));
            
        } else if(!_playerInput.IsFirePressed && _playerInput.IsPressureFirePressed)
        {
            StartCoroutine(IncreasePressureOverTime(MinRecoilPressure));
        }
    }

    private void WaterPressureBounds()
    {
        if(Pressure > MaxPressure)
        {
            Pressure = MaxPressure;
        }
        else if(Pressure < MinPressure)
        {
            Pressure = MinPressure;
        }
    }

    

    /// <summary>
    /// With defaults it removes 0.2 every 0.1 s, so 10 falls to about 4 in about 3 seconds; a run
    /// that finds the gate closed ends at once.
    /// </summary>
    public IEnumerator DecreasePressureOverTime()
    {
        if(_canDecreasePressure && Pressure > MinPressure)
        {
            _canDecreasePressure = false;
            Pressure -= _lossPressureAmount;
            UIManager.instance.SetPumpPressure(Pressure);
            yield return new WaitForSeconds(_lossPressureRate);
            _canDecreasePressure = true;
        }

        yield return null;
    }

    /// <summary>
    /// Steps by _gainPressureAmount below MinRecoilPressure and by _gainPressureMinAmount at or
    /// above it: from 4 toward 10 it goes 4.6, 5.2, 5.8, 6.4, then 6.45 and on; toward a target of
    /// 6, the 6.4 step is clamped to 6.
    /// </summary>
    public IEnumerator IncreasePressureOverTime(float maxPressure)
    {
        if(_canIncreasePressure)
        {
            if (Pressure < maxPressure)
            {
                //Calculations to make sure that after recoil with low pressure, it increases fast
                //Then if recoil has max pressure already, it increases slowly
                if (Pressure >= MinRecoilPressure)
                {
                    _canIncreasePressure = false;
                    Pressure += _gainPressureMinAmount;
                    if (Pressure > maxPressure)
                    {
                        Pressure = maxPressure;
                    }
                    UIManager.instance.SetPumpPressure(Pressure);
                    yield return new WaitForSeconds(_gainPressureRate);
                    _canIncreasePressure = true;
                }
                else
                {
                    _canIncreasePressure= false;
                    Pressure += _gainPressureAmount;
                    if (Pressure > maxPressure)
                    {
                        Pressure = maxPressure;
                    }
                    UIManager.instance.SetPumpPressure(Pressure);
                    yield return new WaitForSeconds(_gainPressureRate);
                    _canIncreasePressure = true;
                }
            }
        }
        
        yield return null;
    }
    #endregion
}
