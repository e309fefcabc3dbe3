using System;

namespace System.Reflection
{
    /// <summary>
    /// Configuration defines the configuration entry for the mainfest of a CLI assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class AssemblyConfigurationAttribute : Attribute
    {
        /// <summary>
        /// Creates a new Configuration assembly.
        /// </summary>
        /// <param name="configuration">The configuration to place in the manifest.</param>
        public AssemblyConfigurationAttribute(string configuration)
        {
        }
    }
}
