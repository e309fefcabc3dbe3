namespace Eclr
{
    using System;

    /// <summary>
    /// add attribute to AssemblyInfo.cs to mark an assembly to be the 
    /// corlib.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    [Skip]
    public class CorlibAttribute : Attribute
    {
    }
}
