/*
 * Thread operations on an opaque pointer that do no work: Create and GetCurrentThread return null,
 * Sleep returns false, GetState and SetPriority return 0, and the remaining methods are empty.
 */
namespace System.Threading
{
	internal static class ThreadInternal
	{
		//constructor
		internal unsafe static void* Create(object threadObject, int maxStackSize)
		{
            return null;
		}

		//destructor
		internal unsafe static void Release(void *pThreadimpl)
		{
		}

		internal unsafe static void Start(void *pThreadimpl)
		{
		}

		internal unsafe static void Resume(void *pThreadimpl)
		{
		}

		internal unsafe static void Suspend(void *pThreadimpl)
		{
		}
        
		internal unsafe static void Interrupt(void *pThreadimpl)
		{
		}

		internal unsafe static void Abort(void *pThreadimpl)
		{
		}

        internal static bool Sleep(int ms_sleep)
        {
            return false;
        }

		internal unsafe static int GetState(void *pThreadimpl)
		{
            return 0;
		}        

        internal static object GetCurrentThread()
        {
            return null;
        }

		internal unsafe static int GetHandle(void *pThreadimpl)
		{
            // GetHandle returns -1, the only fixed result in this class that is not null, false or
            // 0.
            return -1;
		}

		internal unsafe static int SetPriority(void *pThreadimpl, int prio)
		{
            return 0;
		}
	}
}
