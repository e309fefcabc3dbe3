/*
 * Static lookups keyed by a type handle: a UInt16 from GetType, the field info handle at an index,
 * and the size.
 */
namespace Eclr
{
    using System;

    public static class TypeInfo
    {
        public static UInt16 GetType(UIntPtr rtihndl)
        {
            return 0;
        }

        public static UIntPtr GetFieldInfo(UIntPtr rtihndl, Int32 idx)
        {
            return UIntPtr.Zero;
        }

        public static Int32 GetSize(UIntPtr rtihndl)
        {
            return 0;
        }
    }
}
