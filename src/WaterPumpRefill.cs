/*
 * While the pump is not shooting, an overlapping collider on HoseMask is looked up in HosesManager
 * by instance ID and told to refill the assigned pump.
 */
using UnityEngine;

public class WaterPumpRefill : MonoBehaviour
{
    [SerializeField]
    private WaterPumpController _waterPump;
    public LayerMask HoseMask;
    #region Triggers
    private void OnTriggerStay2D(Collider2D other)
    {
        if(CollisionUtils.CheckLayer(HoseMask, other.gameObject.layer) )
        {
            if(!_waterPump.IsShooting)
            {
                WaterHoseController hose;
                HosesManager.Instance.hoses.TryGetValue(other.gameObject.GetInstanceID(), out hose);
                hose.Refill(_waterPump);
            }
        }
    }
    #endregion
}
