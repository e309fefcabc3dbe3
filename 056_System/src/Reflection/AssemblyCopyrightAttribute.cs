using System;

namespace System.Reflection
{
    /// <summary>
    /// Copyright defines the copyright entry for the mainfest of a CLI assembly.
    /// </summary>
    /// <remarks>This attribute is optional.</remarks> 
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class AssemblyCopyrightAttribute : Attribute
    {
        /// <summary>
        /// Creates a new Copyright attribute.
        /// </summary>
        /// <param name="copyright">The copyright to place in the manifest.</param>
        public AssemblyCopyrightAttribute(string copyright)
        {
        }
    }
}
