namespace System.Iec61131Lib
{
    using System;

    /// <summary>
    /// This attribute holds the IEC type name of a field or parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    [Eclr.SkipAttribute]
    public class IecTypeAttribute : Attribute
    {
        private readonly string iecType;

        /// <summary>
        /// With this constructor, IecType stays null.
        /// </summary>
        public IecTypeAttribute()
        {
        }

        public IecTypeAttribute(string iecType)
        {
            this.iecType = iecType;
        }

        public string IecType { get { return this.iecType; } }
    }
}
