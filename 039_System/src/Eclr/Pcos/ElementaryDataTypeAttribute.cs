/*
 * Repeatable assembly attribute recording an elementary data type name and a safety flag; it is
 * marked not PLC-visible.
 */
namespace Eclr.Pcos
{
    using System;

    [PlcVisible(false)]
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ElementaryDataTypeAttribute : Attribute
    {
        public ElementaryDataTypeAttribute(String dataTypeName)
        {
            this.Name = dataTypeName;
        }
        /// <summary>
        /// Chains to the name-only constructor; without this overload IsSafety stays false.
        /// </summary>
        public ElementaryDataTypeAttribute(String dataTypeName, bool isSafety)
            : this(dataTypeName)
        {
            this.IsSafety = isSafety;
        }
        public String Name { get; private set; }
        public bool IsSafety { get; private set; }

    }
}
