using UnityEngine;

namespace RoboRyanTron.Unite2017.Sets
{
    /// <summary>
    /// A concrete implementation of a runtime set to hold Thing objects.
    /// </summary>
    [CreateAssetMenu]
    public class ThingRuntimeSet : RuntimeSet<Thing> { }
}
