/*
 * Manages the pump pressure that feeds the water gun. A coroutine started in Start raises pressure
 * in steps while no fire input is held, and it enforces the overflow cap and chaotic time limit.
 * Update drains pressure while firing, clamps it to a floor, and pushes it to the UI bar. It also
 * spawns a pooled water unit on every frame that firing is active. Each unit's size, lifetime,
 * speed and range come from the current pressure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PumpController : MonoBehaviour
{
    /// <summary>
    /// Public so other components can read it; godMode overwrites it with 100 every frame.
    /// </summary>
    [SerializeField] public float PressureLevel = 50; // in absperr
    [SerializeField] private float _gainrate = 1.5f;
    [SerializeField] private float _pressurePerGainRate = 5;
    [SerializeField] private float _minPressureLevel = 30;
    [SerializeField] public float MaxPressureLevel = 100;
    [SerializeField] private float _pressureMultiplier = 2;
    [SerializeField] private float _rotationSpeed = 150f;
    [SerializeField] private float _pressureLossrate = 10f;
    [SerializeField] private float _scaleCoefficient = 50f;
    [SerializeField, Range(0.1f, 1.5f)] private float _maxScale = 1.5f;
    [SerializeField] private Transform _firingPosition;
    [SerializeField] private string _fireInputAction = "Fire";
    /// <summary>
    /// Above MaxPressureLevel plus this margin, the chaotic time limit counts down.
    /// </summary>
    [SerializeField] private float _pressureTreshold = 15;
    /// <summary>
    /// The hard cap sits this far above MaxPressureLevel, e.g. 100 + 30 = 130.
    /// </summary>
    [SerializeField] private float _maxPressureTreshold = 30;

    // used for raycasting proposes
    int npcLayer = 8;
    [SerializeField] private float defaultShootingDistance = 100;

    [SerializeField] private PlayerInput _playerinput;
    [SerializeField] private WaterUnitController _waterUnitController;
    [SerializeField] private PlayerStateMachine _player;

    public bool godMode;
    public LineRenderer LineRenderer;
    public Transform ShootingPoint;


    void Start()
    {
        StartCoroutine(GainPressure());
        
        // The bar is sized to include the overflow margin so that overcharge is visible.
        UIManager.instance.InitializePressureBar(MaxPressureLevel + _maxPressureTreshold);
        UIManager.instance.SetPumpPressure(PressureLevel);
    }

    void Update()
    {
        DropPressureShoot();
        DropWaterUnit();

        // This runs after the drain and UI update, so the bar shows 100 minus one frame's drain.
        if(godMode) { PressureLevel = 100; }
    }

    private void DropPressureShoot()
    {
        // check if the player uses the pressure shot
        bool bHaveToUsePressureMode = _player.PlayerInputManager.IsPressureFirePressed && _player.PlayerInputManager.IsMovementPressed && PressureLevel > _player.RecoilLogic.RecoilActivationTreshold;
        
        // decrease the pressure by the loss rate
        if (_player.PlayerInputManager.IsFirePressed)
        {
            // Normal fire drains 10 per second, and the pressure shot drains 2 × 10 = 20 per
            // second. Because of the else-if, the pressure shot only drains when normal fire is
            // not held.
            PressureLevel -= _pressureLossrate * Time.deltaTime;
        }
        else if (bHaveToUsePressureMode)
        {
            PressureLevel -= _pressureLossrate * _pressureMultiplier * Time.deltaTime;
        }

        if (PressureLevel <= _minPressureLevel)
        {
            // Pressure never drains below the floor, 30 by default.
            PressureLevel = _minPressureLevel;
        }

        UIManager.instance.SetPumpPressure(PressureLevel);
    }
    private void DropWaterUnit()
    {
        // This uses the same test as the pressure shot, so a unit spawns for normal fire or for a
        // valid pressure shot.
        bool bHaveToUseWater = _player.PlayerInputManager.IsPressureFirePressed && _player.PlayerInputManager.IsMovementPressed && PressureLevel > _player.RecoilLogic.RecoilActivationTreshold;

        if (_player.PlayerInputManager.IsFirePressed | bHaveToUseWater) 
        {
            // Scale grows with pressure: 50/50 = 1.0, while 100/50 = 2.0 is clamped to 1.5.
            float newScale = PressureLevel / _scaleCoefficient;

            if (newScale > _maxScale) 
            {
                newScale = _maxScale;
            }

            // Null when the pool has no free object, in which case nothing is fired this frame.
            GameObject bullet = ObjectPool.SharedInstance.GetPooledObject();

            if(bullet != null)
            {
                // Enable the pooled object
                bullet.transform.position = _firingPosition.position;
                bullet.transform.rotation = _firingPosition.rotation;
                bullet.gameObject.transform.localScale = new Vector2(newScale, newScale);
                WaterUnitController wUnitController = bullet.GetComponent<WaterUnitController>();
                // This call also sets the unit's lifetime, so it comes before OnEnable starts the timer.
                float waterUnitRadius = wUnitController.GetLinearRadius(PressureLevel);
                bullet.SetActive(true);
            
                // Set after activation; the unit's speed becomes pressure / speed_coefficient,
                // e.g. 50/10 = 5 units per second.
                wUnitController.InitializeWaterUnit(_firingPosition.position, PressureLevel);

                RaycastHit hit;

                // The ray length is the unit's range from GetLinearRadius, e.g. 50/10 = 5.
                if (Physics.Raycast(_firingPosition.position, _firingPosition.right, out hit, waterUnitRadius))
                {
                    // Set the end point to the hit point
                    Vector3 endPoint = hit.point;

                    wUnitController.Target = endPoint;
                    wUnitController.Hit = true;
                }
                else
                {
                    // If nothing is hit, set the end point to a default point
                    wUnitController.Target = _firingPosition.position + _firingPosition.right * waterUnitRadius;
                    wUnitController.Hit = false;
                }
            }
        }
    }

    /// <summary>
    /// Runs for the object's lifetime. While no fire input is held and pressure is below max, it
    /// adds 5 and then waits 1.5 s, so 50 reaches 100 in 10 steps (15 s). Otherwise it waits a
    /// single frame.
    /// </summary>
    private IEnumerator GainPressure()
    {
        // The overflow check runs at the top of each iteration, so during a 1.5 s wait it is not
        // checked.
        while (true)
        {
            // check if the pressure is overflowing
            CheckPressureOverflow();
            
            // increase pressure level
            if(!_player.PlayerInputManager.IsFirePressed && !_player.PlayerInputManager.IsPressureFirePressed && PressureLevel < MaxPressureLevel)
            {
                UIManager.instance.SetPumpPressure(PressureLevel);
                PressureLevel += _pressurePerGainRate;
                // Pressure changes from Update during this wait are still drawn by
                // DropPressureShoot each frame.
                yield return new WaitForSeconds(_gainrate); // wait
            }
            else
            {
                yield return null;
            }
        }
    }

    private void CheckPressureOverflow()
    {
        // Above max, the gain branch is skipped, so this runs every frame and deltaTime adds up to
        // real seconds. With a margin of 15 and a limit of 3, staying above 115 for 3 s sets
        // OutOfLimit.
        if (PressureLevel > MaxPressureLevel + _pressureTreshold)
        {
            _player.ChaoticFireLogic.MaxTimeLimit -= Time.deltaTime;

            if (_player.ChaoticFireLogic.MaxTimeLimit < 0)
                _player.ChaoticFireLogic.OutOfLimit = true;

        }

        if(PressureLevel > MaxPressureLevel + _maxPressureTreshold)
        {
            // Clamped to max plus the hard margin, 130 by default.
            PressureLevel = MaxPressureLevel + _maxPressureTreshold;
        }

        // Dropping to max or below clears OutOfLimit and refills the countdown from
        // ChaoticTimeLimit. Between max and max + 15, the countdown just holds.
        if (PressureLevel <= MaxPressureLevel)
        {
            _player.ChaoticFireLogic.OutOfLimit = false;
            _player.ChaoticFireLogic.MaxTimeLimit = _player.ChaoticFireLogic.ChaoticTimeLimit;
        }
    }

    private void Shoot()
    {
        // Casts the 2D ray once to test for a hit and again to read the hit point, then draws the
        // line to that point.
        if (Physics2D.Raycast(ShootingPoint.position, transform.right))
        {
            RaycastHit2D ray = Physics2D.Raycast(ShootingPoint.position, transform.right);
            DrawRay2D(ShootingPoint.position, ray.point);
            
        }
        else
        {
            DrawRay2D(ShootingPoint.position, ShootingPoint.transform.right * defaultShootingDistance);
        }
    }

    private void DrawRay2D(Vector2 startPoint, Vector2 endPoint)
    {
        // Writes the first two line points, so the renderer needs a positionCount of at least 2.
        LineRenderer.SetPosition(0, startPoint);
        LineRenderer.SetPosition(1, endPoint);
    }

    private void oldRotationMethod()
    {
    }
}
