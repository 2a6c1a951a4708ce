/*
 * Holds RayRange, a read-only struct pairing 2D start and end points with a direction, nested
 * inside a MonoBehaviour.
 */
using UnityEngine;

public class CharacterControllerUtils : MonoBehaviour
{
    #region class Structs
    public struct RayRange
    {
        public readonly Vector2 Start, End, Dir;
        public RayRange(float x1, float y1, float x2, float y2, Vector2 dir)
        {
            Start = new Vector2(x1, y1);
            End = new Vector2(x2, y2);
            Dir = dir;
        }
    }
    #endregion
}
