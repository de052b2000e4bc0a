/*
 * Extension helpers that run actions over sequences or lists, replace a null sequence with an
 * empty one, add or remove items one at a time, and read dictionary values with a default
 * fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lannera.VSPlugin.Core.Source.Utils {

    public static class CollectionUtils {

        public static void ForEach<T>(this IEnumerable<T> instance, Action<T> action) {
            if (action == null)
                throw new ArgumentNullException("action");

            foreach (var item in instance) {
                action.Invoke(item);
            }
        }
        /// <summary>
        /// Returns the same list so calls can be chained. Actions receive the items and cannot
        /// replace slots.
        /// </summary>
        public static IList<T> ModifyEach<T>(this IList<T> instance, Action<T> action) {
            for (int i = 0; i < instance.Count; i++) {
                action.Invoke(instance[i]);
            }
            return instance;
        }

        /// <summary>
        /// Lets callers enumerate a possibly null sequence without checking for null.
        /// </summary>
        public static IEnumerable<T> NotNull<T>(this IEnumerable<T> instance) {
            return instance ?? Enumerable.Empty<T>();
        }

        public static void AddRange<T>(this ICollection<T> instance, IEnumerable<T> collection) {
            foreach (var item in collection) {
                instance.Add(item);
            }
        }

        /// <summary>
        /// Calls Remove once per item, and for a list each call drops only the first match.
        /// </summary>
        public static void RemoveRange<T>(this ICollection<T> instance, IEnumerable<T> collection) {
            foreach (var item in collection) {
                instance.Remove(item);
            }
        }

        /// <summary>
        /// A missing key yields default(TValue), such as null for reference types or 0 for int.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) {
            TValue value;
            return !dictionary.TryGetValue(key, out value) ? default(TValue) : value;
        }
    }
}
