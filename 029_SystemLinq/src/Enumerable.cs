/*
 * Tests whether a sequence holds a value, letting an ICollection answer through its own Contains
 * and otherwise scanning items with the default equality comparer.
 */
namespace System.Linq
{
    public static class Enumerable
    {
        public static bool Contains<TSource>(System.Collections.Generic.IEnumerable<TSource> source, TSource value)
        {
            var coll = source as System.Collections.Generic.ICollection<TSource>;
            // Null sources return false; non-collection sources are enumerated.
            if (coll != null) return coll.Contains(value);
            if (source == null) return false;
            var comparer = System.Collections.Generic.EqualityComparer<TSource>.Default;
            foreach (var item in source)
            {
                // Stops at the first match, so the rest of the sequence is never read.
                if (comparer.Equals(item, value)) return true;
            }
            return false;
        }
    }
}
