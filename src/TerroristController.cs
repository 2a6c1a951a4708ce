using UnityEngine;

public class TerroristController : MonoBehaviour
{
    [SerializeField]
    private float _health=100;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Damage at or below zero health destroys the object at once.
    /// </summary>
    private void dealDamage(float amountDealt)
    {
        _health -= amountDealt;
        if(_health <= 0)
        {
            Debug.Log("Ble Morto");
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log(other.tag);
        // Each Projectile trigger entry deals a fixed 20, so five hits destroy the default 100
        // health.
        if(other.tag== "Projectile")
        {   Debug.Log("Aia");
            dealDamage(20);

        }
    }

}
