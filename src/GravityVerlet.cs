/*
 * Plain data class holding applied and current vertical movement values, both settable and both
 * set by the constructor.
 */
using UnityEngine;

public class GravityVerlet
{
    public float AppliedMovementY { get; set; }
    public float CurrentMovementY { get; set; }

    public GravityVerlet(float appliedMovementY, float currentMovementY)
    {
        AppliedMovementY = appliedMovementY;
        CurrentMovementY = currentMovementY;
    }
    
}
