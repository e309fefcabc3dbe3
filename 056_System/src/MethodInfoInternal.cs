/*
 * Answers questions about a method handle without reading it: IsStatic and IsVirtual return false,
 * GetVirtualSlot returns 0, and GetName and GetTypeInfo return null, so Delegate's constructor
 * leaves both flags clear.
 */
namespace System
{
    internal static class MethodInfoInternal
    {
        public unsafe static bool IsStatic(void *rthandle)
        {
            return false;
        }

        public unsafe static bool IsVirtual(void *rthandle)
        {
            return false;
        }

        public unsafe static int GetVirtualSlot(void *rthandle)
        {
            return 0;
        }

        public unsafe static byte* GetName(void *rthandle, ref int length)
        {
            return null;
        }

        public unsafe static void* GetTypeInfo(void *rthandle)
        {
            return null;
        }
    }
}
