/*
 * Each frame, draws a spray line from ShootingPoint along the movement input, as long as the
 * pump's pressure level. The line is cut short where a raycast hits ObstacleLayer. The VFX plays
 * only while movement input is pressed and gets the rounded direction as MovementA and MovementB.
 * The object is turned to face the input.
 */
using UnityEngine;
using UnityEngine.VFX;

public class ShootTest : MonoBehaviour
{
    [SerializeField]
    private float defaultShootingDistance = 100.0f;
    public float ShootPressureDistance = 10.0f;
    
    public LineRenderer LineRenderer;
    public Transform ShootingPoint;
    public Camera cam;
    private Quaternion rotation;
    public PumpController pump;
    public VisualEffect pumpVFX;
    public Vector3 EndPoint;
    public LayerMask ObstacleLayer;
    public PlayerInputManager playerInput;
    
    public Vector3 MovementA;
    public Vector3 MovementB;
    public float LifetimeA;
    public float LifetimeB;

    // Start is called before the first frame update
    void Start()
    {
        
       
    }

    // Update is called once per frame
    void Update()
    {

        Shoot();
    }

    private void Shoot()
    {
        if (playerInput.IsMovementPressed)
        {
            pumpVFX.Play();
        }
        else
        {
            pumpVFX.Stop();
        }

        ShootPressureDistance = pump.PressureLevel;
        // The raw input is scaled, so shorter input gives a shorter line; e.g. pressure 10 and
        // input (0.6, 0.8) end at (6, 8) from the shooting point.
        EndPoint = ShootingPoint.position + new Vector3(ShootPressureDistance * playerInput.CurrentMovementInput.x, ShootPressureDistance * playerInput.CurrentMovementInput.y, 0);

        Debug.Log(playerInput.CurrentMovementInput.x);
        // Rounding turns each axis into -1, 0 or 1 before scaling; e.g. input (0.6, 0.8) with
        // pressure 10 gives (20, 20).
        MovementA = MovementB = new Vector3(Mathf.Round(playerInput.CurrentMovementInput.x) * ShootPressureDistance * 2, Mathf.Round(playerInput.CurrentMovementInput.y) * ShootPressureDistance * 2);

        pumpVFX.SetVector3("MovementA", MovementA);
        pumpVFX.SetVector3("MovementB", MovementB);

        Vector2 mousePosition = cam.ScreenToWorldPoint(Input.mousePosition);

        Vector2 direction = cam.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        EndPoint = ShootingPoint.position + new Vector3(ShootPressureDistance * playerInput.CurrentMovementInput.x, ShootPressureDistance * playerInput.CurrentMovementInput.y, 0);

        // The ray uses the full pressure distance, so a hit at any point along it shortens the
        // drawn line to the hit point.
        RaycastHit2D hit = Physics2D.Raycast(ShootingPoint.position, playerInput.CurrentMovementInput, ShootPressureDistance, ObstacleLayer);

        Debug.DrawLine(ShootingPoint.position, EndPoint);

        if (hit)
        {
            // Both line points are set again each frame, so the line shows only this frame's
            // spray.
            DrawRay2D(ShootingPoint.position, hit.point);
        }
        else
        {
            DrawRay2D(ShootingPoint.position, EndPoint);
        }
        
        // With no input, atan2(0,0) is 0, so the object faces right instead of keeping its last
        // angle.
        float angle = Mathf.Atan2(playerInput.CurrentMovementInput.y,playerInput.CurrentMovementInput.x) * Mathf.Rad2Deg;
        rotation.eulerAngles = new Vector3(0f, 0f, angle);
        transform.rotation = rotation;
    }

    /// <summary>
    /// The LineRenderer needs at least two positions for these indices.
    /// </summary>
    private void DrawRay2D(Vector2 startPoint, Vector2 endPoint)
    {
        LineRenderer.SetPosition(0, startPoint);

        LineRenderer.SetPosition(1, endPoint);
    }

    private void GetParameters()
    {
        MovementA = pumpVFX.GetVector3("MovementA");
        MovementB = pumpVFX.GetVector3("MovementB");
        LifetimeA = pumpVFX.GetFloat("LifetimeA");
        LifetimeB = pumpVFX.GetFloat("LifetimeB");
    }

}
