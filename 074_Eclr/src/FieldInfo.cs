/*
 * Static lookups keyed by a field handle, returning its type info handle, its offset and its name
 * as a byte pointer.
 */
namespace Eclr
{
    using System;

    public static class FieldInfo
    {
        public static UIntPtr GetTypeInfo(UIntPtr rfihndl)
        {
            return UIntPtr.Zero;
        }

        public static Int32 GetOffset(UIntPtr rfihndl)
        {
            return 0;
        }

        unsafe public static byte* GetName(UIntPtr rfihndl)
        {
            return null;
        }
    }
}
