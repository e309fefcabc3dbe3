/*
 * Numeric codes for base types; TRUNC compares its target's reported type against these to choose
 * the cast.
 */
using System;

namespace JalsaRix.Utilities
{
    public enum RuntimeType : ushort
    {
        Bool = 2,
        Int8  =  4,
        UInt8  =  5,
        Int16  =  6,
        UInt16  =  7,
        Int32  =  8,
        UInt32 = 9,
        Int64 = 10,
        UInt64 = 11,
        Real32 = 12,
        Real64 = 13
    }
}
