/*
 * Lock calls that hold no lock: Enter and Leave return false, and the fast-mutex methods are
 * empty.
 */
namespace System.Threading
{
    internal static class MonitorInternal
    {
        internal static bool Enter(object lockObj)
        {
            return false;
        }

        internal static bool Leave(object lockObj)
        {
            return false;
        }

        internal unsafe static void FastMutexEnter(void* pGcHeap)
        {
        }

        internal unsafe static void FastMutexLeave(void* pGcHeap)
        {
        }
    }
}
