/*
 * Defines string constants for IEC 61131 type names, each equal to its field name: two generic
 * groups, BOOL, signed and unsigned integers, REAL, LREAL and STRING.
 */
namespace System.Iec61131Lib
{
    /// <summary>
    /// The IEC type names given to the FUNCTION, VAR_INPUT and VAR_OUTPUT attributes.
    /// </summary>
    public static class VariableType
    {
        /// <summary>
        /// ANY_ELEMENTARY and ANY_INT name generic type groups rather than single concrete types.
        /// </summary>
        public const string ANY_ELEMENTARY = "ANY_ELEMENTARY";
        public const string ANY_INT = "ANY_INT";
        public const string BOOL = "BOOL";
        public const string SINT = "SINT";
        public const string INT = "INT";
        public const string DINT = "DINT";
        public const string LINT = "LINT";
        public const string ULINT = "ULINT";
        public const string USINT = "USINT";
        public const string UINT = "UINT";
        public const string UDINT = "UDINT";
        public const string REAL = "REAL";
        public const string LREAL = "LREAL";
        public const string STRING = "STRING";
    }
}
