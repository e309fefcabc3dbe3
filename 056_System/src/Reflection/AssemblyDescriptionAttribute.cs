using System;

namespace System.Reflection
{
    /// <summary>
    /// Description defines the description entry for the mainfest of a CLI assembly.
    /// </summary>
    /// <remarks>This attribute is optional.</remarks> 
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class AssemblyDescriptionAttribute : Attribute
    {
        /// <summary>
        /// Creates a new Description attribute.
        /// </summary>
        /// <param name="description">The description to place in the manifest.</param>
        public AssemblyDescriptionAttribute(string description)
        {
        }
    }
}
