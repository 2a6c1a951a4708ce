using UnityEngine;

public class EnemyController : MonoBehaviour
{
    [SerializeField] private float life = 100;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void TakeDamage(float hitdamage)
    {
        print(life);
        life = life - hitdamage;

        if (life <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("WaterUnit"))
        {
            float pressure = col.gameObject.GetComponent<WaterUnitController>().GetPression();
            float Hit;

            // Damage falls into three bands by pressure: above 70, above 25, and 25 or below.
            if (pressure > 70)
            {
                Hit = 0.5f;
            }
            else if(pressure > 25)
            {
                Hit = 0.3f;
            }else
            {
                Hit = 0.1f;
            }

            TakeDamage(Hit);
            // The water unit is turned off, so it goes back to the pool.
            col.gameObject.SetActive(false);
        }
    }
}
