namespace Eclr
{
    using System;

    /// <summary>
    ///Numbers used both in the spec and in ECLR
    /// </summary>
    [Managed]
    public enum TypeCode
    {
        /// <summary>
        /// Values match System.TypeCode numbering; 1 and 16 are not used here.
        /// </summary>
        Empty = 0,

        Boolean = 2,

        Char = 3,

        // signed integers
        SByte = 4,

        Int16 = 6,

        Int32 = 8,

        Int64 = 10,

        // unsigned integers
        Byte = 5,

        UInt16 = 7,

        UInt32 = 9,

        UInt64 = 11,

        // floating point
        Single = 12,

        Double = 13,

        String = 14,

        Ptr = 15,

        /// <summary>
        /// ValueType is 17 and ClassType is 18.
        /// </summary>
        ValueType = 17,
        ClassType = 18,

        /// <summary>
        /// Object is 28.
        /// </summary>
        Object = 28
    };
}
