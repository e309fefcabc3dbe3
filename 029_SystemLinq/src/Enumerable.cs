namespace System.Linq
{
    public static class Enumerable
    {
        public static bool Contains<TSource>(System.Collections.Generic.IEnumerable<TSource> source, TSource value)
        {
            var coll = source as System.Collections.Generic.ICollection<TSource>;
            // Null or non-collection sources return false without being enumerated.
            return coll != null && coll.Contains(value);
        }
    }
}
