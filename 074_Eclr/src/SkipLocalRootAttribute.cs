/*
 * Parameterless method-only marker attribute, itself tagged Skip, holding no data.
 */
namespace Eclr
{
    using System;

    [Skip]
    [AttributeUsage(AttributeTargets.Method)]
    public class SkipLocalRootAttribute : Attribute
    {
        public SkipLocalRootAttribute()
        {
        }
    }
}
