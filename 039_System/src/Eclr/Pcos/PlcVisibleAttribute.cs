using System;

namespace Eclr.Pcos
{
    /// <summary>This attribute is used to identify if a class, property, function, etc. is visible at PLC.</summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct |
                    AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property |
                    AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface |
                    AttributeTargets.Delegate, AllowMultiple = false)]
    public class PlcVisibleAttribute : Attribute
    {
        /// <summary>
        /// Only one instance is allowed per target, because AllowMultiple is false.
        /// </summary>
        public PlcVisibleAttribute(bool isVsibile)
        {
            this.IsVisible = isVsibile;
        }

        public bool IsVisible { get; private set; }
    }
}
