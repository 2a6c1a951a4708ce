using UnityEngine;
using UnityEngine.UI;

namespace RoboRyanTron.Unite2017.Sets
{
    /// <summary>
    /// An example component showing how to observe values in a runtime set.
    /// </summary>
    public class ThingMonitor : MonoBehaviour
    {
        /// <summary>
        /// A reference to the set being observed.
        /// </summary>
        public ThingRuntimeSet Set;

        /// <summary>
        /// A Text UI element that displays the count of the runtime set.
        /// </summary>
        public Text Text;

        /// <summary>
        /// Update the Text ui to reflect the starting count of the runtime set.
        /// </summary>
        private void OnEnable()
        {
            UpdateText();
        }

        /// <summary>
        /// On every frame, check to see if the runtime set's count changed and, if so, update the Text ui to reflect it.
        /// </summary>
        private void Update()
        {
            // previousCount starts at -1, so the first Update always redraws, even for an empty
            // set.
            if (previousCount != Set.Items.Count)
            {
                UpdateText();
                previousCount = Set.Items.Count;
            }
        }

        /// <summary>
        /// Update the Text UI element to the current count of the runtime set.
        /// </summary>
        public void UpdateText()
        {
            Text.text = "There are " + Set.Items.Count + " things.";
        }

        /// <summary>
        /// -1 is never a valid count, so it forces the first comparison to differ.
        /// </summary>
        private int previousCount = -1;
    }
}
