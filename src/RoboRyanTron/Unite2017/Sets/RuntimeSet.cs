using System.Collections.Generic;
using UnityEngine;

namespace RoboRyanTron.Unite2017.Sets
{
    /// <summary>
    /// Provides a base class for a runtime set, which holds instances of an object type T.
    /// </summary>
    /// <typeparam name="T">The type of object this set holds.</typeparam>
    public abstract class RuntimeSet<T> : ScriptableObject
    {
        /// <summary>
        /// The items contained in this set.
        /// </summary>
        public List<T> Items = new List<T>();

        /// <summary>
        /// Adds a thing to the Items list if it's not already present.
        /// </summary>
        /// <param name="thing">The thing to add.</param>
        public void Add(T thing)
        {
            // Contains makes Add and Remove linear in list length, but keeps entries unique.
            if (!Items.Contains(thing))
            {
                Items.Add(thing);
            }
        }

        /// <summary>
        /// Removes a thing to the Items list if it's present.
        /// </summary>
        /// <param name="thing">The thing to remove.</param>
        public void Remove(T thing)
        {
            if (Items.Contains(thing))
            {
                Items.Remove(thing);
            }
        }
    }
}
