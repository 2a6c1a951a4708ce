using UnityEngine;

/// <summary>
/// The hostage: water pushes it through its Rigidbody2D, and the player rescues it by reaching it.
/// </summary>
public class NPCController : MonoBehaviour
{
    [SerializeField] private Rigidbody2D _rb2d;
    [SerializeField] private string _playerTag = "Player";

    // Destroy only takes effect at the end of the frame, so this keeps a rescue from counting twice.
    private bool _isSaved;

    protected virtual void Awake()
    {
        if (_rb2d == null)
        {
            _rb2d = GetComponent<Rigidbody2D>();
        }
    }

    // Both the pump (a Vector2) and the water units (transform.right, a Vector3 that converts
    // implicitly) push through here.
    public void Push(float force, Vector2 direction)
    {
        // A plain force, not an impulse: the pump pushes every frame its ray hits (force 2), and a
        // water unit pushes once with its speed times 100.
        _rb2d.AddForce(direction.normalized * force, ForceMode2D.Force);
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (!_isSaved && other.CompareTag(_playerTag))
        {
            _isSaved = true;
            LevelManager.Instance.AddOnePersonSaved();
            // The hostage leaves the scene once rescued.
            Destroy(gameObject);
        }
    }
}
