using UnityEngine;
using Random = UnityEngine.Random;

namespace RoboRyanTron.Unite2017.Sets
{
    /// <summary>
    /// An exampl component showing how Thing object can be gathered and controlled in sets. 
    /// </summary>
    public class ThingDisabler : MonoBehaviour
    {
        public ThingRuntimeSet Set;
        
        public void DisableAll()
        {
            // Goes backwards because each SetActive(false) calls OnDisable, which removes that
            // item from the list.
            for (var i = Set.Items.Count - 1; i >= 0; i--)
            {
                Set.Items[i].gameObject.SetActive(false);
            }
        }

        public void DisableRandom()
        {
            // An empty set gives index 0 and the indexer throws.
            var index = Random.Range(0, Set.Items.Count);
            Set.Items[index].gameObject.SetActive(false);
        }
    }
}
