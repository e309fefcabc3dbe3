using System;

namespace System.Runtime.Versioning
{

    /// <summary>
    /// Identifies the framework version the assembly was built to target.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class TargetFrameworkAttribute : Attribute
    {
        /// <summary>
        /// Set only through FrameworkDisplayName. The constructor argument is not stored, so the
        /// name stays null until set.
        /// </summary>
        private String _displayName;

        // Constructor for the TargetFrameworkAttribute attribute.
        //
        // Parameters:
        //   frameworkName - The name of the framework the assembly targets.
        // See framework name definitions, e.g. ".NETFramework,Version=v-.--[,Profile=ProfileName]"
        public TargetFrameworkAttribute(String frameworkName)
        {

        }

        /// <summary>
        /// Name of the Framework the assembly targets.
        /// </summary>
        public String FrameworkDisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
    }
}
