/*
 * Event operations on an opaque pointer that do no work: Create returns null, Set, Reset and
 * WaitOne return false, and Release does nothing.
 */
namespace System.Threading
{
    internal static class EventInternal
    {
        internal unsafe static void* Create(object eventObject,
                                            bool   initialState,
                                            bool   autoResetMode)
        {
            return null;
        }

        internal unsafe static bool Set(void* pEventimpl)
        {
            return false;
        }

        internal unsafe static bool Reset(void* pEventimpl)
        {
            return false;
        }

        internal unsafe static bool WaitOne(void* pEventimpl,
                                            int   timeout,
                                            ref bool  interrupted)
        {
            // The interrupted flag is passed by ref but left as the caller set it.
            return false;
        }

        //destructor
        internal unsafe static void Release(void* pEventimpl)
        {
        }
    }
}
