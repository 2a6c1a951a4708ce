/*
 * The behaviour of one pooled water projectile. PumpController sets its lifetime through
 * GetLinearRadius before activation, then sets its pressure and speed afterward. OnEnable starts a
 * timer that deactivates it, and Update moves it along its right axis. Trigger contacts push NPCs,
 * damage enemies in proportion to pressure, or end the shot on obstacles. Deactivation returns it
 * to the pool instead of destroying it, and EnemyController reads the pressure through
 * GetPression.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class WaterUnitController : MonoBehaviour
{
    /// <summary>
    /// This default applies only until SetPressure replaces it.
    /// </summary>
    private float _speed = 10;
    [SerializeField] private float _lifetime = 3; // it can be changed dinamically
    [SerializeField] private float max_speed = 10;
    [SerializeField] private float average_speed = 5;
    [SerializeField] private float min_speed = 2;

    [SerializeField] private int highpression_threshold = 70;
    [SerializeField] private int lowpression_threshold = 25;

    [SerializeField] private float high_radius = 10;
    [SerializeField] private float average_radius = 5;
    [SerializeField] private float low_radius = 2;

    [SerializeField] private float speed_coefficient = 10;
    [SerializeField] private float radius_coefficient = 10;

    [SerializeField, Range(0.1f, 0.5f)] private float _waterDamage = 0.15f; // the whole water damage
    /// <summary>
    /// In the code this factor scales lifetime in GetLinearRadius.
    /// </summary>
    [SerializeField, Range(0.01f, 0.1f)] private float _timeToLive = 0.05f;  // seconds for the water to stay on an enem
    [SerializeField] private float _baseDamage = 1f; // the rate of consumption per second

    Transform _transform;
    public bool hit { get; set; }
    /// <summary>
    /// Set only through SetPressure, and read by the enemy damage and both getters.
    /// </summary>
    float pressionlevel;

    Vector3 _firingposition;
    [SerializeField] private float startTime;
    [SerializeField] private float _accelerationMultiplier = 100;

    [SerializeField] private LayerMask _obstacleLayer;
    [SerializeField] private LayerMask _npcLayer;
    [SerializeField] private LayerMask _enemyLayer;

    public bool Hit { get; set; }
    public Vector3 Target { get; set; }

    public void Awake()
    {
        _transform = transform.GetComponent<Transform>();
    }

    private void OnEnable()
    {
        // start a coroutine to destroy this object after _lifetime seconds
        StartCoroutine(DestroyWater());
    }

    /// <summary>
    /// Each enable starts a fresh timer. Coroutines stop when the object is deactivated, so a timer
    /// from an earlier shot does not carry over.
    /// </summary>
    private IEnumerator DestroyWater()
    {
        yield return new WaitForSeconds(_lifetime);
        gameObject.SetActive(false);
    }

    //called every frame to make the object moves
    private void Update()
    {
        // Speed is in units per second, scaled by frame time. The direction is the right axis, so
        // the rotation copied from the firing point aims the shot.
        _transform.position += transform.right * _speed * Time.deltaTime;
    }

    private void SetPressure(float pressure)
    {
        pressionlevel = pressure;
        SetLinearSpeed(pressure);
    }

    private void SetLinearSpeed(float pressure)
    {
        // E.g. 50/10 = 5 units per second, and 100 pressure gives 10.
        _speed = pressure / speed_coefficient;
    }

    /// <summary>
    /// The comparisons use &gt;, so exactly 70 falls in the average band and exactly 25 in the low
    /// band.
    /// </summary>
    public float GetRadius(float pressure)
    {
        // high pression
        if (pressure > highpression_threshold)
            return high_radius;

        // average range
        else if (pressure <= highpression_threshold && pressure > lowpression_threshold)
            return average_radius;

        // low pression
        else return low_radius;
    }

    public float GetLinearRadius(float pressure)
    {
        // compute the radius (assuming linear speed)

        this._lifetime = pressure / radius_coefficient * _timeToLive;

        // Range is pressure / 10, and lifetime is set to range × 0.05 as a side effect; e.g. 50
        // pressure gives range 5 and 0.25 s. This must run before activation for OnEnable to use
        // the new lifetime.
        return pressure / radius_coefficient;
    }

    public float getPressureLevel()
    {
        return pressionlevel;
    }

    public float getWaterDamage()
    {
        return _waterDamage;
    }

    private void SetFiringPosition(Vector3 position)
    {
        this._firingposition = position;
    }

    public void InitializeWaterUnit(Vector3 position, float pressure)
    {
        SetFiringPosition(position);
        SetPressure(pressure);
    }

    public float GetPression()
    {
        return pressionlevel;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // The layer index; CheckLayer tests whether a mask contains that layer's bit.
        var layerGameObject = collision.gameObject.layer;

        // The three checks are independent, so a layer found in several masks gets every matching
        // effect.
        if (CollisionUtils.CheckLayer(_npcLayer, layerGameObject))
        {
            // gets the npccontroller script and push him
            collision.gameObject.GetComponent<NPCController>().Push(_speed * _accelerationMultiplier, gameObject.transform.right);
        }
        
        // Damage scales with pressure, e.g. 50 × 0.15 = 7.5 passed to TakeDamageOverTime.
        if (CollisionUtils.CheckLayer(_enemyLayer, layerGameObject))
        {
            // get the health system script and damage him
            collision.gameObject.GetComponent<HealthSystem>().TakeDamageOverTime(pressionlevel * _waterDamage);
        }

        if (CollisionUtils.CheckLayer(_obstacleLayer, layerGameObject))
        {
            // Deactivating returns the unit to the pool and also stops its lifetime coroutine.
            gameObject.SetActive(false);
        }

        
        
    }

    public float getBaseDamage()
    {
        return _baseDamage;
    }
}
