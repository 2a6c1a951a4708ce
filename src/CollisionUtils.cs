using UnityEngine;

public class CollisionUtils : MonoBehaviour
{
    // Returns true if the selected layermask includes the selected layer
    public static bool CheckLayer(LayerMask layerMask, int layer)
    {
        // True only when the layer's bit is already set in the mask, since OR-ing in a set bit
        // leaves the mask unchanged.
        return layerMask == (layerMask | (1 << layer));
    }
}
