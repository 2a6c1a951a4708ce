/*
 * Keeps the building's resistance and its UI bar in step: Start sizes the bar from the initial
 * value, and each InflictDamage subtracts the same amount from both.
 */
using UnityEngine;

public class BuildingController : MonoBehaviour
{
    [Header("Building resistance")] [SerializeField] private float _resistance = 100f;
    
    // Start is called before the first frame update
    public void Start()
    {
        UIManager.instance.InitializeBuildingBar(_resistance);
    }

    public void InflictDamage(float damage)
    {
        _resistance -= damage;
        UIManager.instance.DamageBuilding(damage);
    }
}
