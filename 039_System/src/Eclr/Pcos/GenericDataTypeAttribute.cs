/*
 * Repeatable assembly attribute recording a generic data type name, the type names it includes,
 * and a safety flag; it is marked not PLC-visible.
 */
namespace Eclr.Pcos
{
    using System;

    [PlcVisible(false)]
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class GenericDataTypeAttribute : Attribute
    {
        public GenericDataTypeAttribute(string dataTypeName, params string[] includeDataTypes)
        {
            this.Name = dataTypeName;
            this.DataTypes = includeDataTypes;
            // A params array can be passed explicitly as null; replacing it with an empty array
            // keeps DataTypes non-null for readers.
            if (this.DataTypes == null)
            {
                this.DataTypes = new string[] { };
            }
        }
        public GenericDataTypeAttribute(string dataTypeName, bool isSafety, params string[] includeDataTypes)
            :this(dataTypeName, includeDataTypes)
        {
            IsSafety = isSafety;
        }
        public string Name { get; private set; }
        public bool IsSafety { get; private set; }
        public string[] DataTypes { get; private set; }
    }


}
