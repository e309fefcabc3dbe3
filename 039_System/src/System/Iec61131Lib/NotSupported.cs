namespace System.Iec61131Lib
{
    using System;

    /// <summary>
    /// This attribute marks a class as not supported, optionally naming its replacement.
    /// </summary>
    [Eclr.SkipAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public class NotSupported : Attribute
    {
        private string replacementName;

        /// <summary>
        /// No replacement is stored as an empty string rather than null.
        /// </summary>
        public NotSupported()
        {
            this.replacementName = string.Empty;
        }

        public NotSupported(string replacementName)
        {
            this.replacementName = replacementName;
        }

        public string ReplacementName { get { return this.replacementName; } }
    }
}
