/*
 * Older pump with a float magazine of up to 5 shots: shoot spawns the projectile prefab at the
 * given position and spends one, and reload adds an amount capped at 5.
 */
using UnityEngine;

public class WaterPumpController_old : MonoBehaviour
{
    [SerializeField]
    private GameObject _projectile;

    [SerializeField]
    private float _magazine = 5;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void shoot(Vector3 position)
    {
        if (_magazine > 0)
        {
            Instantiate(_projectile, position, Quaternion.identity);
            _magazine--;

        }
        else
        {
            Debug.Log("Accidenti non ho piu munizioni");
        }
    }
    public void reload(float amount)
    {
        // For example, 4.5 plus 1 gives 5.
        _magazine=Mathf.Min(5,_magazine+amount);
    }

    public float getMagazine()
    {
        return _magazine;
    }
}
