using UnityEngine;

namespace RoboRyanTron.Unite2017.Sets
{
    /// <summary>
    /// An example component showing how to add and remove this object from a ThingRuntimeSet.
    /// </summary>
    public class Thing : MonoBehaviour
    {
        /// <summary>
        /// A ThingRuntimeSet to add this object to.
        /// </summary>
        public ThingRuntimeSet RuntimeSet;
        
        /// <summary>
        /// Initializes this object by adding itself to a runtime set.
        /// </summary>
        private void OnEnable()
        {
            // RuntimeSet must be assigned before enable; the set stays accurate only while enables
            // and disables pair up.
            RuntimeSet.Add(this);
        }

        /// <summary>
        /// Cleans up this object by removing itself from the runtime set.
        /// </summary>
        private void OnDisable()
        {
            RuntimeSet.Remove(this);
        }
    }
}
