/*
 * Parameterless marker for assemblies, types, methods and fields. It is applied to itself and to
 * most of the other attribute classes here.
 */
namespace Eclr
{
    using System;

    [Skip]
    [AttributeUsage(AttributeTargets.Assembly | 
                    AttributeTargets.Class    | 
                    AttributeTargets.Struct   | 
                    AttributeTargets.Method   |
                    AttributeTargets.Field)]
    public class SkipAttribute : Attribute
    {
        public SkipAttribute()
        {
        }
    }
}
