using System;

namespace Eclr.Pcos
{

    /// <summary>
    /// This specifies the usage on a attributes
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class PragmaUsageAttribute : System.Attribute
    {
        private PragmaTargets validOn;

        /// <summary>
        /// Initializes a new instance of the <see cref="PragmaUsageAttribute"/> class.
        /// </summary>
        /// <param name="validOn">The target reference.</param>
        public PragmaUsageAttribute(PragmaTargets validOn)
        {
            this.validOn = validOn;
        }

        /// <summary>
        /// Gets the target reference.
        /// </summary>
        public PragmaTargets ValidOn { get { return this.validOn; } }

        /// <summary>
        /// Specifies whether the attribute will be hidden from IDE autocompletion or not.
        /// </summary>
        public bool Hidden { get; set; }
    }
}
