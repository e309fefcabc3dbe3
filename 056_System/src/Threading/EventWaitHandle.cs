/*
 * Wraps a native event, held as a raw pointer, behind the WaitHandle API. The constructor creates
 * the event and throws NotSupportedException if creation yields a null pointer. Dispose releases
 * the event and nulls the pointer. After that, Set, Reset and WaitOne each throw
 * ObjectDisposedException. WaitOne blocks with no timeout and turns an interrupted wait into
 * ThreadInterruptedException.
 */
namespace System.Threading {
    using System;
    using System.Threading;
    using System.Threading.Win32;

    public class EventWaitHandle : WaitHandle {
    
        unsafe private void* eventInternal;

        [CLSCompliant(false)]
        unsafe public EventWaitHandle(bool initialState, EventResetMode mode) {
            bool autoReset = (mode == EventResetMode.AutoReset);
    
            eventInternal = EventInternal.Create(this, initialState, autoReset);

            if ((eventInternal == (void*) IntPtr.Zero))
                throw new NotSupportedException();
        }
        
        /// <summary>
        /// The finalizer passes false, but Dispose(bool) ignores the flag, so both paths release
        /// the event the same way.
        /// </summary>
        ~EventWaitHandle() { Dispose(false); }
        unsafe protected override void Dispose(bool disposing) {
            if (eventInternal != (void*) IntPtr.Zero)
                EventInternal.Release(eventInternal);

            // Clearing the pointer makes a second Dispose call skip Release.
            eventInternal = (void*) IntPtr.Zero;
        }

        unsafe public bool Set() {
            if (eventInternal == (void*) IntPtr.Zero)
                throwObjectDisposeException();
            
            return EventInternal.Set(eventInternal);
        }
        

        unsafe public bool Reset() {
            if (eventInternal == (void*) IntPtr.Zero)
                throwObjectDisposeException();
            
            return EventInternal.Reset(eventInternal);
        }

        unsafe public override bool WaitOne() {
            if (eventInternal == (void*) IntPtr.Zero)
                throwObjectDisposeException();
            
            bool interrupted = false;
            bool exclusiveAccess = EventInternal.WaitOne(eventInternal, Timeout.Infinite, ref interrupted);
            if (interrupted)
                throwThreadInterruptedException();
    
            return exclusiveAccess;
        }

        private void throwObjectDisposeException() {
            throw new ObjectDisposedException("System.Threading.EventWaitHandle");
        }
        private void throwThreadInterruptedException() {
            throw new ThreadInterruptedException();
        }
    }
}
