/*
 * Class attribute storing whether a class is extensible; the parameterless constructor sets true,
 * so applying it bare marks a class extensible, while passing false records the opposite.
 */
namespace System.Iec61131Lib
{
    using System;

    /// <summary>
    /// This attribute specifies whether a class is extensible.
    /// </summary>
    [Eclr.SkipAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public class ExtensibleAttribute : Attribute
    {
        private bool isExtensible;

        public ExtensibleAttribute()
        {
            this.isExtensible = true;
        }

        public ExtensibleAttribute(bool isExtensible)
        {
            this.isExtensible = isExtensible;
        }

        public bool IsExtensible { get { return this.isExtensible; } }
    }
}
