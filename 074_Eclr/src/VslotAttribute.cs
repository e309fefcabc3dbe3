/*
 * Method-only marker taking an Int32 argument, which the constructor does not store.
 */
namespace Eclr
{
    using System;
    //-------------------------------------------------------------------------
    [AttributeUsage(AttributeTargets.Method)]
    [Skip]
    public class VslotAttribute : Attribute
    {
        public VslotAttribute(Int32 vslot)
        {
        }
    }
}
