using System;

namespace System.Reflection
{
    /// <summary>
    /// Company defines the company entry for the mainfest of a CLI assembly.
    /// </summary>
    /// <remarks>This attribute is optional.</remarks> 
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class AssemblyCompanyAttribute : Attribute
    {
        /// <summary>
        /// AssemblyCompanyAttribute's constructor.
        /// </summary>
        /// <param name="version">The company name as a <see cref="String"/>.</param>
        public AssemblyCompanyAttribute(string version)
        {
        }
    }
}
