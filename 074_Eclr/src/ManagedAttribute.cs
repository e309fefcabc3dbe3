/*
 * Parameterless marker allowed on assemblies, types, constructors, methods, properties, fields,
 * interfaces and delegates. In these files it tags classes, static constructors and static fields,
 * and it is itself tagged Skip.
 */
namespace Eclr
{
    using System;

    [Skip]
    [AttributeUsage(AttributeTargets.Assembly | 
                    AttributeTargets.Class    | 
                    AttributeTargets.Struct   | 
                    AttributeTargets.Enum     | 
                    AttributeTargets.Constructor | 
                    AttributeTargets.Method   | 
                    AttributeTargets.Property | 
                    AttributeTargets.Field    |
                    AttributeTargets.Interface |
                    AttributeTargets.Delegate)]
    public class ManagedAttribute : Attribute
    {
        public ManagedAttribute()
        {
        }
    }
}
