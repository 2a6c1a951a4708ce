using UnityEngine;

/// <summary>
/// Moves the player by casting rays against GroundLayer and stopping the move at the first hit,
/// horizontally and then vertically, and keeps the coyote jump bookkeeping.
/// </summary>
public class CharacterController2D : RaycastController2D
{
    [SerializeField] private float _maxSlopeAngle = 60;

    public CollisionInfo Collisions;
    public bool CoyoteUsable { get; set; }
    public float TimeLeftGrounded { get; set; }

    public override void Start()
    {
        base.Start();
        // A move of zero fills Collisions, so the first frame already knows whether the player
        // stands on the ground.
        Move(Vector2.zero);
    }

    public void Move(Vector2 moveAmount)
    {
        UpdateRaycastOrigins();
        bool wasGrounded = Collisions.ColDown;
        Collisions.Reset();

        if (moveAmount.x != 0)
        {
            HorizontalCollisions(ref moveAmount);
        }
        // Vertical rays are cast even with no vertical speed, so ColDown is known while standing.
        VerticalCollisions(ref moveAmount);

        transform.position += (Vector3)moveAmount;

        // Leaving the ground without a jump starts the coyote window; a jump has already cleared
        // CoyoteUsable in JumpLogic.CalculateJump, so it starts no window.
        if (wasGrounded && !Collisions.ColDown && CoyoteUsable)
        {
            TimeLeftGrounded = Time.time;
        }
        // Landing makes the coyote jump usable again.
        else if (!wasGrounded && Collisions.ColDown)
        {
            CoyoteUsable = true;
        }
    }

    private void HorizontalCollisions(ref Vector2 moveAmount)
    {
        float directionX = Mathf.Sign(moveAmount.x);
        float rayLength = Mathf.Abs(moveAmount.x) + PlayerSkinWidth;

        for (int i = 0; i < horizontalRayCount; i++)
        {
            // Rays go up the side the player moves towards, from the bottom corner.
            Vector2 rayOrigin = (directionX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
            rayOrigin += Vector2.up * (horizontalRaySpacing * i);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, GroundLayer);

            if (hit)
            {
                // The move stops at the hit, and later rays only look that far.
                moveAmount.x = (hit.distance - PlayerSkinWidth) * directionX;
                rayLength = hit.distance;

                Collisions.ColLeft = directionX == -1;
                Collisions.ColRight = directionX == 1;
            }
        }
    }

    private void VerticalCollisions(ref Vector2 moveAmount)
    {
        // No vertical speed counts as moving down, so the floor is still found.
        float directionY = moveAmount.y > 0 ? 1 : -1;
        float rayLength = Mathf.Abs(moveAmount.y) + PlayerSkinWidth;

        for (int i = 0; i < verticalRayCount; i++)
        {
            // Origins are shifted by the horizontal move, so the rays start where the player ends
            // up sideways.
            Vector2 rayOrigin = (directionY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
            rayOrigin += Vector2.right * (verticalRaySpacing * i + moveAmount.x);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, GroundLayer);

            if (hit)
            {
                moveAmount.y = (hit.distance - PlayerSkinWidth) * directionY;
                rayLength = hit.distance;

                Collisions.ColDown = directionY == -1;
                Collisions.ColUp = directionY == 1;

                // Floor steeper than _maxSlopeAngle cannot be stood on; GravityLogic slides the
                // player down it using the normal.
                float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);
                if (directionY == -1 && slopeAngle > _maxSlopeAngle)
                {
                    Collisions.SlidingDownMaxSlope = true;
                    Collisions.SlopeNormal = hit.normal;
                }
            }
        }
    }

    public struct CollisionInfo
    {
        public bool ColDown, ColUp, ColLeft, ColRight;
        public bool SlidingDownMaxSlope;
        public Vector2 SlopeNormal;

        public void Reset()
        {
            ColDown = ColUp = false;
            ColLeft = ColRight = false;
            SlidingDownMaxSlope = false;
            SlopeNormal = Vector2.zero;
        }
    }
}
