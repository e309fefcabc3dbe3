/*
 * Parameterless marker for assemblies, classes, structs, enums and methods. DebugValueInternal,
 * SocketInternal and both socket structs carry it.
 */
namespace Eclr
{
    using System;

    [Skip]
    [AttributeUsage(AttributeTargets.Assembly | 
                    AttributeTargets.Class    |
                    AttributeTargets.Struct   | 
                    AttributeTargets.Enum     | 
                    AttributeTargets.Method)]
    public class NativeAttribute : Attribute
    {
        public NativeAttribute()
        {
        }
    }
}
