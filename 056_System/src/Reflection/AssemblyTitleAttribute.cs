using System;

namespace System.Reflection
{
    /// <summary>
    /// Title defines the title entry for the mainfest of a CLI assembly.
    /// </summary>
    /// <remarks>This attribute is optional.</remarks> 
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class AssemblyTitleAttribute : Attribute
    {
        /// <summary>
        /// AssemblyTitleAttriute's constructor.
        /// </summary>
        /// <param name="version">The assembly's title as a <see cref="String"/>.</param>
        public AssemblyTitleAttribute(string version)
        {
        }
    }
}
