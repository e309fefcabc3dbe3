using System;

namespace System.Reflection
{
    /// <summary>
    /// The AssemblyFileVersion defines the datum for the optional Version resource. This data is visible when viewing the Properties
    /// of the file using the Explorer.
    /// </summary>
    /// <remarks>This attribute is optional.</remarks> 
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class AssemblyFileVersionAttribute : Attribute
    {
        /// <summary>
        /// AssemblyFileVersionAttribute's constructor.
        /// </summary>
        /// <param name="version">The assembly's version as a <see cref="String"/>.</param>
        public AssemblyFileVersionAttribute(string version)
        {
        }
    }
}
