/*
 * Declares thread fields that no member reads or writes; Start, Resume, Suspend, Abort, Sleep and
 * the Priority setter are empty, and create and isCurrent return false.
 */
using System;
using System.Threading;

namespace System.Threading
{
    internal class Thread2xx
    {
        private Thread mNext;
        private String mName;
        private ushort mState;
        private ushort mPriority;
        private ThreadStart mStart;

        ~Thread2xx()
        {
        }

    	public ThreadPriority Priority { set {} }
    	public void Start() {}
    	public void Resume() {}
    	public void Suspend() {}
    	public void Abort() {}

        public static void Sleep(int ms)
        {
        }
        private bool create(ThreadStart worker)
        {
            return false;
        }
        private bool isCurrent()
        {
            return false;
        }
    }
}
