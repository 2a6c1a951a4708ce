/*
 * The base for 2D raycast collision checks. It caches the box collider, picks how many rays each
 * side gets so they are about 0.25 units apart, and recomputes the four corners of the collider
 * shrunk by the skin width. Awake must run before Start and UpdateRaycastOrigins because both read
 * the cached collider. Overrides that skip the base call leave these values unset.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class RaycastController2D : MonoBehaviour
{
    public LayerMask GroundLayer;
    /// <summary>
    /// Rays start this far inside the real bounds so that they do not begin already touching a
    /// surface.
    /// </summary>
    public float PlayerSkinWidth = 0.001f; // how much inset the raycast is from the player's real bounds

    const float dstBetweenRays = .25f;
    [HideInInspector]
    public int horizontalRayCount;
    [HideInInspector]
    public int verticalRayCount;
    [HideInInspector]
    public float horizontalRaySpacing;
    [HideInInspector]
    public float verticalRaySpacing;
    [HideInInspector]
    Collider2D _playerCollider;

    public RaycastOrigins raycastOrigins;

    public virtual void Awake()
    {
        _playerCollider = GetComponent<BoxCollider2D>();
    }

    public virtual void Start()
    {
        CalculateRaySpacing();
    }

    public void UpdateRaycastOrigins()
    {
        Bounds bounds = _playerCollider.bounds;
        // Expanding by −2 × skin shrinks each side by one skin width.
        bounds.Expand(PlayerSkinWidth * -2);

        raycastOrigins.bottomLeft = new Vector2(bounds.min.x, bounds.min.y);
        raycastOrigins.bottomRight = new Vector2(bounds.max.x, bounds.min.y);
        raycastOrigins.topLeft = new Vector2(bounds.min.x, bounds.max.y);
        raycastOrigins.topRight = new Vector2(bounds.max.x, bounds.max.y);
    }

    public void CalculateRaySpacing()
    {
        Bounds bounds = _playerCollider.bounds;
        bounds.Expand(PlayerSkinWidth * -2);

        float boundsWidth = bounds.size.x;
        float boundsHeight = bounds.size.y;

        // E.g. a height of 1 gives 1/0.25 = 4 rays, and a height of 1.1 rounds 4.4 to 4.
        horizontalRayCount = Mathf.RoundToInt(boundsHeight / dstBetweenRays);
        verticalRayCount = Mathf.RoundToInt(boundsWidth / dstBetweenRays);

        // Dividing by count − 1 puts the first and last rays on the corners; e.g. 4 rays over 1
        // unit are spaced 1/3 apart. A side under about 0.375 units rounds to 1 ray, which makes
        // the divisor 0 and the spacing infinite.
        horizontalRaySpacing = bounds.size.y / (horizontalRayCount - 1);
        verticalRaySpacing = bounds.size.x / (verticalRayCount - 1);
    }

    public struct RaycastOrigins
    {
        public Vector2 topLeft, topRight;
        public Vector2 bottomLeft, bottomRight;
    }

}
