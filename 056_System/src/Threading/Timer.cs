/*
 * Gives the Timer members bodies that keep no state and schedule no callback. Every Change
 * overload and Dispose(WaitHandle) return false, and Dispose() does nothing.
 */
namespace System.Threading {
    using System;
    using System.Threading;
    using System.Security.Permissions;
    using System.Runtime.CompilerServices;

    /// <include file='doc\Timer.uex' path='docs/doc[@for="Timer"]/*' />
    public sealed class Timer : MarshalByRefObject, IDisposable 
        {
        public Timer(TimerCallback callback, Object state, int dueTime, int period) { }
        public Timer(TimerCallback callback, Object state, TimeSpan dueTime, TimeSpan period) { }
        [CLSCompliant(false)]
        public Timer(TimerCallback callback, Object state, UInt32 dueTime, UInt32 period) { }
        public Timer(TimerCallback callback, Object state, Int64 dueTime, Int64 period) { }
        public Timer(TimerCallback callback) { }
        /// <summary>
        /// The Change overloads differ only in the type of due time and period, and each returns
        /// false.
        /// </summary>
        public bool Change(int dueTime, int period) { return false; }
        public bool Change(TimeSpan dueTime, TimeSpan period) { return false; }

        [CLSCompliant(false)]
        public bool Change(UInt32 dueTime, UInt32 period) { return false; }
        public bool Change(Int64 dueTime, Int64 period) { return false; }

        public bool Dispose(WaitHandle notifyObject) { return false; }

        public void Dispose() {}
    }
}
