/*
 * Parameterless field-only marker attribute, itself tagged Skip, carrying no data.
 */
namespace Eclr
{
    using System;
    //-------------------------------------------------------------------------
    [AttributeUsage(AttributeTargets.Field)]
    [Skip]
    public class ReadOnlyAttribute : Attribute
    {
        public ReadOnlyAttribute()
        {
        }
    }
}
