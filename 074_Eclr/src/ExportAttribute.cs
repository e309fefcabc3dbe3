/*
 * Parameterless marker for constructors and methods; it is itself tagged Skip and stores nothing.
 */
namespace Eclr
{
    using System;
    //-------------------------------------------------------------------------
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
    [Skip]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute()
        {
        }
    }
}
