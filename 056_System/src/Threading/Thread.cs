using System;

namespace System.Threading {
    ///
    /// Provides for creating threads.
    /// This class represents the user view of an engine-supported execution thread.
    ///
    public sealed class Thread {
        /// <summary>
        /// Keeps only the low nine bits (511 = 0x1FF) of the kernel state before it is read as a
        /// ThreadState.
        /// </summary>
        private const int ThreadStateMask = 511;

        /// <summary>
        /// Head of a singly linked list of every constructed Thread, newest first, chained through
        /// m_next. The list is changed only under the GC heap lock.
        /// </summary>
        private static Thread s_threadsHead;

        private unsafe void* m_threadInternal;
        private string m_name;
        private Thread m_next;
        private object m_start;
        private object m_arg;
        /// <summary>
        /// m_state caches the last state read from the kernel. m_state2 changes only in Start and
        /// Abort.
        /// </summary>
        private ThreadState m_state = ThreadState.Unstarted;
        private ThreadState m_state2 = ThreadState.Unstarted;
        private ThreadPriority m_prio = ThreadPriority.Normal;

        ///
        /// Constructor.
        ///
        /// The thread will invoked the supplied delegate when the thread is started.
        ///
        public Thread(ThreadStart start) {
            CreateInternal(start, 0);
        }

        ///
        /// Constructor.
        ///
        /// The thread will invoked the supplied delegate when the thread is started.
        /// The thread will execute with the given stack size.
        ///
        public Thread(ThreadStart start, int maxStackSize) {
            CreateInternal(start, maxStackSize);
        }

        ///
        /// Constructor.
        ///
        /// The thread will invoked the supplied delegate when the thread is started.
        ///
        public Thread(ParameterizedThreadStart start) {
            CreateInternal(start, 0);
        }

        ///
        /// Constructor.
        ///
        /// The thread will invoked the supplied delegate when the thread is started.
        /// The thread will execute with the given stack size.
        ///
        public Thread(ParameterizedThreadStart start, int maxStackSize) {
            CreateInternal(start, maxStackSize);
        }

        /// <summary>
        /// Releases the kernel thread once. Nulling the pointer keeps a repeated call from
        /// releasing it again.
        /// </summary>
        public override unsafe void Finalize() {
            if (m_threadInternal != null) {
                ThreadInternal.Release(m_threadInternal);
                m_threadInternal = null;
            }
        }

        [CLSCompliant(false)]
        public ThreadPriority Priority {
            get {
                return m_prio;
            }

            // Priority may change only before an abort is requested and before the thread stops.
            // The stored value is the one SetPriority returns, which may differ from the one asked
            // for.
            set {
                unsafe {
                    int state = (int)ThreadState;
                    if (state < (int)ThreadState.AbortRequested
                        && state != (int)ThreadState.Stopped) {
                        m_prio = (ThreadPriority)ThreadInternal.SetPriority(m_threadInternal, (ushort)value);
                    }
                    else {
                        throwThreadStateException();
                    }

                }
            }
        }

        [CLSCompliant(false)]
        public unsafe ThreadState ThreadState {
            // An aborted thread reports Stopped, so callers see one terminal state.
            get {
                m_state = (ThreadState)((int) ThreadInternal.GetState(m_threadInternal) & ThreadStateMask);
                if (m_state == ThreadState.Aborted) {
                    m_state = ThreadState.Stopped;
                }

                return m_state;
            }
        }

        public string Name {
            get {
                return m_name;
            }

            // Null throws. Once a non-empty name is stored, any further set throws. Storing the
            // empty string leaves the name settable.
            set {
                if (value == null) {
                    throw new ArgumentNullException();
                }

                if (!String.IsNullOrEmpty(m_name)) {
                    throw new InvalidOperationException();
                }

                m_name = value;
            }
        }

        public int ManagedThreadId {
            get {
                unsafe {
                    return ThreadInternal.GetHandle(m_threadInternal);
                }
            }
        }

        //
        //     Gets or sets the current culture used by the current Thread object.
        public System.Globalization.CultureInfo CurrentCulture {
            get {
                return System.Globalization.CultureInfo.CurrentCulture;
            }

            // Only specific cultures are accepted; a neutral culture lacks the SpecificCultures
            // flag and throws. The value goes to CultureInfo.CurrentCulture, and this object keeps
            // no copy.
            set {
                if (value == null) {
                    throw new ArgumentNullException();
                }

                if ((value.CultureTypes & System.Globalization.CultureTypes.SpecificCultures) == 0)
                {
                    throw new NotSupportedException();
                }

                System.Globalization.CultureInfo.CurrentCulture = value;
            }

        }

        ///
        /// Gets the Threading.Thread representing the currently running execution thread.
        ///
        public static Thread CurrentThread {
            get {
                Thread t = null;
                // Throws rather than returning null when the running thread has no managed Thread.
                t = (Thread)ThreadInternal.GetCurrentThread();
                if (t == null) {
                    throw new InvalidOperationException();
                }

                return t;
            }
        }

        ///
        /// Start executing a thread.
        ///
        /// Raises an error if attempted on a thread which has already been started.
        ///
        public unsafe void Start() {
            // m_state2 leaves Unstarted here, so any later Start on this object throws.
            if (m_state2 != ThreadState.Unstarted) {
                throwThreadStateException();
            }
            m_state2 = ThreadState.Running;
            ThreadInternal.Start(m_threadInternal);
        }

        public void Start(Object parameter) {
            // Only a thread built from ParameterizedThreadStart takes an argument. m_arg is stored
            // before Start so StartBody can pass it.
            if (!(m_start is ParameterizedThreadStart)) {
                throw new InvalidOperationException();
            }
            m_arg = parameter;
            Start();
        }

        ///
        /// Interrupt the thread.
        ///
        public unsafe void Interrupt()
        {
            ThreadInternal.Interrupt(m_threadInternal);
        }

        ///
        /// Request immediate termination of the thread.
        ///
        internal unsafe void Abort() {
            // Unchain does nothing when the thread is already off the list, so both this call and
            // the finally block in StartBody may run it.
            m_state2 = ThreadState.AbortRequested;
            Unchain();
            ThreadInternal.Abort(m_threadInternal);
        }

        /// <summary>
        /// Suspend a running thread.
        /// </summary>
        [Obsolete ("This operation is obsolete as is in .NET")]
        internal unsafe void Suspend() {
            ThreadInternal.Suspend(m_threadInternal);
        }

        /// <summary>
        /// Resume a running thread.
        /// </summary>
        [Obsolete ("This operation is obsolete as is in .NET")]
        internal unsafe void Resume() {
            ThreadInternal.Resume(m_threadInternal);
        }

        public static void Sleep(int ms)
        {
            // The kernel reports an interrupted sleep by returning true, and that becomes
            // ThreadInterruptedException.
            bool interrupted = ThreadInternal.Sleep(ms);
            if (interrupted) {
                throwThreadInterruptedException();
            }
        }

        ///
        /// Creates the underlying thread with the specified delegate as the entry point
        /// and adds it to the thread list.
        ///
        private unsafe void CreateInternal(object start, int maxStackSize) {
            if (start == null) {
                throw new ArgumentNullException();
            }

            if (maxStackSize < 0) {
                throw new ArgumentOutOfRangeException();
            }

            m_start = start;
            m_threadInternal = ThreadInternal.Create(this, maxStackSize);
            // A null pointer means creation failed. Finalization is suppressed because there is no
            // kernel thread to release.
            if (m_threadInternal == null) {
                GC.SuppressFinalize(this);
                throw new NotSupportedException();
            }
            // Empty rather than null, so the Name setter accepts a later assignment.
            m_name = "";

            // The thread list is guarded by the GC heap lock.
            void* gcHeapHandle = GCInternal.GCHeapHandle;
            MonitorInternal.FastMutexEnter(gcHeapHandle);

            // Pushes this thread onto the head of the list.
            m_next = s_threadsHead;
            s_threadsHead = this;

            MonitorInternal.FastMutexLeave(gcHeapHandle);

        }

        private void StartBody() {
            try {
                // The delegate kind is fixed at construction. Anything that is not a ThreadStart
                // is a ParameterizedThreadStart.
                if (m_start is ThreadStart) {
                    ((ThreadStart)m_start)();
                }
                else {
                    ((ParameterizedThreadStart)m_start)(m_arg);
                }
            }
            finally {
                // Removes the thread from the list whether the delegate returns or throws.
                Unchain();
            }
        }

        // Remove "this" from the thread list.
        private unsafe void Unchain() {
            int ring = 0;
            void *gcHeapHandle = GCInternal.GCHeapHandle;
            MonitorInternal.FastMutexEnter(gcHeapHandle);

            // q trails p by one node. When this thread is the head, q still equals p, so the head
            // pointer moves instead.
            Thread p = s_threadsHead;
            Thread q = p;
            while (p != null) {
                if (p == this) {
                    if (this != q) {
                        q.m_next = m_next;
                    }
                    else {
                        s_threadsHead = m_next;
                    }
                    // Allow the delegate to be GC'd.
                    m_start = null;
                    break;
                }

                // Can't be in a very long loop.
                if (ring > 100) {
                    break;
                }
                ring++;
                q = p;
                p = p.m_next;
            }
            MonitorInternal.FastMutexLeave(gcHeapHandle);
        }

        private static void throwThreadInterruptedException()
        {
            throw new ThreadInterruptedException();
        }

        private static void throwThreadStateException()
        {
            throw new ThreadStateException();
        }

        private static unsafe void PrintThreadListNames() {
            Thread t = (Thread)ThreadInternal.GetCurrentThread();
            Thread p = s_threadsHead;
            while (p != null) {
                uint ThreadID;
                unsafe {
                    ThreadID = (uint)p.m_threadInternal;
                }
                Console.WriteLine("ThreadList: name={0}, ThreadID={1:X8}, CurrentThreadID={2:X8}",
                                  p.Name,
                                  ThreadID,
                                  (uint)t.m_threadInternal);
                p = p.m_next;
            };
        }
    }
}
