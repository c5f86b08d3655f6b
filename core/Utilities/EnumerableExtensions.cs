/*
 * Extensions of sequences.
 */
using System;
using System.Collections.Generic;

namespace Utilities.ExtensionHelpers
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item in enumeration order and walks the sequence once. An
        /// exception from the action stops the remaining items.
        /// </summary>
        public static void Foreach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
