/*
 * Keyboard player control using the older pump: A and D move the transform sideways, Space adds an
 * upward impulse to the Rigidbody2D, E fires the old pump from the player's position, and staying
 * in a trigger tagged Hose asks that hose to refill the same pump.
 */
using UnityEngine;


public class PlayerController : MonoBehaviour
{

    [SerializeField]
    private float _speed, _jumpForce;

    [SerializeField]
    private WaterPumpController_old _waterPump;
    private Rigidbody2D _rigidbody;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            // Moving the transform directly skips the physics body; multiplying by deltaTime makes
            // _speed a rate in units per second.
            transform.position += Vector3.left * _speed * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.D))
        {
            transform.position += Vector3.right * _speed * Time.deltaTime;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            _rigidbody.AddForce(Vector3.up * _jumpForce, ForceMode2D.Impulse);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            _waterPump.shoot(transform.position);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if(other.tag == "Hose")
        {
            other.gameObject.GetComponent<WaterHoseController_OLD>().StartRefill(_waterPump);
        }
    }

}
