namespace System.Iec61131Lib
{
    using System;

    /// <summary>
    /// This attribute specifies whether the names in the program are visible at runtime.
    /// </summary>
    [Eclr.SkipAttribute]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Method | AttributeTargets.ReturnValue)]
    public class NameVisibleAttribute : Attribute
    {
        private bool isVisible;

        /// <summary>
        /// The parameterless form means the name is visible.
        /// </summary>
        public NameVisibleAttribute()
        {
            this.isVisible = true;
        }

        public NameVisibleAttribute(bool isVisible)
        {
            this.isVisible = isVisible;
        }

        public bool IsVisible { get { return this.isVisible; } }
    }
}
