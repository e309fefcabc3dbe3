namespace Eclr
{
    using System;
    //-------------------------------------------------------------------------
    /// <summary>
    /// A class that should only be used with Eclr's context only
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    [Skip]
    public class OPCAttribute : Attribute
    {
        /// <summary>
        /// Field-only marker with no data; only its presence on a field counts.
        /// </summary>
        public OPCAttribute()
        {
        }
    }
}
