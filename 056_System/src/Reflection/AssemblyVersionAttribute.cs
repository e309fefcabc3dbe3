using System;

namespace System.Reflection
{
    /// <summary>
    /// The AssemblyVersion defines the datum for the manifest of a CLI assembly.
    /// </summary>
    /// 
    /// <remarks> 
    ///  This is a mandatory attribute for a CLI assembly. A version is specified using major and minor values
    ///  as well as a build number and revision number. The example below declares version 3.4.3.44 of the assembly.
    /// 
    /// <example>
    /// [assemblyversion("3.4.3.44")]
    /// </example>
    /// </remarks>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class AssemblyVersionAttribute : Attribute
    {
        /// <summary>
        /// AssemblyVersionAttribute's constructor.
        /// </summary>
        /// <param name="version">The assembly's version as a <see cref="String"/>.</param>
        public AssemblyVersionAttribute(string version)
        {
        }
    }
}
