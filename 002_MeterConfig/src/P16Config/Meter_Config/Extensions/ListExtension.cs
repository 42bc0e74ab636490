/*
 * Removes and returns list items: PopAt takes the item at one index, and Pop calls it on index 0
 * repeatedly to take items from the front.
 */
using System.Collections.Generic;

namespace Meter_Config.ViewModel
{
    static class ListExtension
    {
        public static T PopAt<T>(this List<T> list, int index)
        {
            T r = list[index];
            list.RemoveAt(index);
            return r;
        }

        public static List<T> Pop<T>(this List<T> list, int count)
        {
            List<T> r = new List<T>();

            // Each pass takes index 0, so the items come back in their original order; a count
            // larger than the list throws partway through, after earlier items are already
            // removed.
            for (int i = 0; i < count; i++)
                r.Add(list.PopAt(0));

            return r;
        }
    }
}
