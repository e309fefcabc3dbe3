using System;

namespace System.Threading
{
    /// <summary>
    /// This ThreadPool class can be used to access a pool of threads.
    /// </summary>
    public class ThreadPool
    {
        /// <summary>
        /// Defaults used by the static constructor. Both can be changed later through SetMinThreads
        /// and SetMaxThreads.
        /// </summary>
        private const int minThreadCountDefault = 1; // Number of threads at startup
        private const int maxThreadCountDefault = 5; // Max number of threads to start
 
        private static int minThreadCount;
        private static int maxThreadCount;

        /// <summary>
        /// Slots are filled from index 0 upward. Null slots are filled lazily by
        /// GetPendingWorkerThread. The array length always equals maxThreadCount after a resize.
        /// </summary>
        private static WorkerThread[] workerThreadPool;
        /// <summary>
        /// Stays null until the first item is queued. HasStarted relies on that null.
        /// </summary>
        private static System.Collections.Queue taskQueue;
        private static Object syncRoot;

        static ThreadPool()
        {
            // Use default values initially
            minThreadCount = minThreadCountDefault;
            maxThreadCount = maxThreadCountDefault;
            syncRoot = new Object();

            // The array is sized to the maximum, but only the first minThreadCount workers are
            // created eagerly, and each starts its thread at once.
            workerThreadPool = new WorkerThread[maxThreadCount];
            for (int i = 0; i < minThreadCount; i++)
            {
                workerThreadPool[i] = new ThreadPool.WorkerThread(i);
            }
        }

        /// <summary>
        /// Retrieves the maximum number of threads that the thread pool creates on demand, as new
        /// requests are made, before switching to queuing requests.
        /// </summary>
        /// <param name="workerThreads">
        /// The maximum number of worker threads in the thread pool.
        /// </param>
        /// <param name="completionPortThreads">
        /// The maximum number of asynchronous I/O threads in the thread pool.
        /// </param>
        public static void GetMaxThreads(out int workerThreads, out int completionPortThreads)
        {
            lock (syncRoot)
            {
                // There are no I/O completion threads, so this is always 0.
                completionPortThreads = 0;
                workerThreads = maxThreadCount;
            }
        }

        /// <summary>
        /// Retrieves the minimum number of threads the thread pool creates on demand, as new
        /// requests are made, before switching to an algorithm for managing worker threads.
        /// </summary>
        /// <param name="workerThreads">The minimum number of worker threads that the thread pool creates on demand.</param>
        /// <param name="completionPortThreads">The minimum number of asynchronous I/O threads that the thread pool creates on demand.</param> 
        public static void GetMinThreads(out int workerThreads, out int completionPortThreads)
        {
            lock (syncRoot)
            {
                completionPortThreads = 0;
                workerThreads = minThreadCount;
            }
        }

        /// <summary>
        /// Retrieves the number of requests to the thread pool that can be actively processed (not queued).
        /// </summary>
        /// <param name="workerThreads">The number of available worker threads.</param>
        /// <param name="completionPortThreads">The number of available asynchronous I/O threads.</param>
        public static void GetAvailableThreads(out int workerThreads, out int completionPortThreads)
        {
            lock (syncRoot)
            {
                completionPortThreads = 0;

                int working = 0;
                for (int i = 0; i < ThreadPool.workerThreadPool.Length; i++)
                {
                    if (ThreadPool.workerThreadPool[i] != null && ThreadPool.workerThreadPool[i].IsWorking)
                    {
                        working++;
                    }
                }

                // Available means the maximum minus busy workers, counting slots not yet created
                // as available. For example, with max 5 and 2 busy, this gives 3.
                workerThreads = maxThreadCount - working;
            }
        }

        /// <summary>
        /// Sets the number of requests to the thread pool that can be actively processed
        /// (not queued) before requests that move into queue state.
        /// </summary>
        /// <param name="workerThreads">The maximum number of worker threads in the thread pool.</param>
        /// <param name="completionPortThreads">Must be 0.</param>
        /// <returns>
        /// True if the change is successful; Otherwise false, e.g. if workerThreads > 256.
        /// </returns>
        /// <remarks>
        /// This number must be greater than or equal to the number of minimum threads.
        /// </remarks>
        public static bool SetMaxThreads(int workerThreads, int completionPortThreads)
        {
            if (completionPortThreads != 0)
            {
                throw new NotSupportedException();
            }

            // 256 is the upper bound on worker threads.
            if (workerThreads > 256)
            {
                return false;
            }

            // The maximum can never fall below the current minimum, so the min workers always fit
            // in the array.
            if (workerThreads < minThreadCount)
            {
                return false;
            }

            // Shrinking is refused once the queue exists. Before that, shrinking is allowed and
            // stops the workers cut off.
            if (workerThreads < maxThreadCount && HasStarted())
            {
                // Decreasing the maximum number of worker threads while the thread pool
                // is in use is not supported.
                throw new NotSupportedException("Decreasing number of max worker threads when thread pool is yet in use is not supported");
            }

            if (workerThreads == maxThreadCount)
            {
                return true;
            }

            lock (syncRoot)
            {
                // The array is rebuilt to the new size, keeping the leading workers in their same
                // slots.
                maxThreadCount = workerThreads;

                // Allocate another thread pool
                WorkerThread[] workerThreadPool = new WorkerThread[maxThreadCount];

                int copyLength = Math.Min(maxThreadCount, ThreadPool.workerThreadPool.Length);
                for (int i = 0; i < copyLength; i++)
                {
                    workerThreadPool[i] = ThreadPool.workerThreadPool[i];
                }

                // Slots beyond the new size exist only when shrinking. Their workers get a stop
                // signal and leave their wait loop.
                for (int i = copyLength; i < ThreadPool.workerThreadPool.Length; i++)
                {
                    if (ThreadPool.workerThreadPool[i] != null)
                    {
                        // Stopping of thread is risky when thread is called to handle
                        // request. Thus it is only stopped when not needed anymore.
                        ThreadPool.workerThreadPool[i].Stop();
                        ThreadPool.workerThreadPool[i] = null;
                    }
                }

                // De-reference pool to allow garbage collection of unused threads
                // because of reduced thread pool size.
                ThreadPool.workerThreadPool = workerThreadPool;
            }

            // A larger pool may have free slots for tasks already waiting in the queue.
            if (HasStarted())
            {
                ScheduleWaitingTasks();
            }

            return true;
        }

        /// <summary>
        /// Sets the minimum number of worker threads the thread pool creates on demand,
        /// as new requests are made, before switching to an algorithm for managing
        /// worker threads.
        /// </summary>
        /// <param name="workerThreads">The minimum number of worker threads that the thread pool creates on demand.</param>
        /// <param name="completionPortThreads">Must be 0.</param>
        /// <returns>True if the change is successful; otherwise, false.</returns>
        /// <remarks>This number must be less than the maximum number of threads.</remarks>
        public static bool SetMinThreads(int workerThreads, int completionPortThreads)
        {
            if (completionPortThreads != 0)
            {
                throw new NotSupportedException();
            }

            // Zero is allowed: no worker is then created up front.
            if (workerThreads < 0)
            {
                return false;
            }

            if (workerThreads < minThreadCount && HasStarted())
            {
                // Decreasing the minimum number of worker threads while the thread pool
                // is in use is not supported.
                throw new NotSupportedException("Decreasing number of min worker threads when thread pool is yet in use is not supported");
            }

            if (workerThreads == minThreadCount)
            {
                return true;
            }

            // The minimum can never exceed the maximum, since the workers created below must fit
            // in the array.
            if (workerThreads > maxThreadCount)
            {
                return false;
            }

            lock (syncRoot)
            {
                int previousMinThreadCount = minThreadCount;
                minThreadCount = workerThreads;

                // Raising the minimum creates the missing workers at once. Lowering it stops the
                // workers above the new minimum.
                if (previousMinThreadCount < minThreadCount)
                {
                    // More threads requested as min threads.
                    for (int i = previousMinThreadCount; i < minThreadCount; i++)
                    {
                        if (workerThreadPool[i] == null)
                        {
                            workerThreadPool[i] = new WorkerThread(i);
                        }
                    }
                }
                else
                {
                    // Fewer threads requested as min threads.
                    for (int i = minThreadCount; i < previousMinThreadCount; i++)
                    {
                        if (workerThreadPool[i] != null)
                        {
                            // Stopping of thread is risky when thread is called to handle
                            // request. Thus it is only stopped when not needed anymore.
                            ThreadPool.workerThreadPool[i].Stop();
                            ThreadPool.workerThreadPool[i] = null;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Queues a method for execution.
        /// </summary>
        /// <param name="callBack">A <see cref="WaitCallback"/> representing the method to execute.</param>
        /// <returns>True if the method is successfully queued.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="callBack"/> is <strong>null</strong>.</exception>
        public static bool QueueUserWorkItem(WaitCallback callBack)
        {
            return QueueUserWorkItem(callBack, null);
        }

        /// <summary>
        /// Queues a method for execution, and specifies an object containing data to be used by the method.
        /// </summary>
        /// <param name="callback">A <see cref="WaitCallback"/> that represents the method to be executed.</param>
        /// <param name="state">An object containing data to be used by the method. This can be null.</param>
        /// <returns>True if the method is successfully queued.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="callback"/> is <strong>null</strong>.</exception>
        public static bool QueueUserWorkItem(WaitCallback callback, Object state)
        {
            if (callback == null)
            {
                throw new ArgumentNullException();
            }

            TaskInfo taskInfo = new TaskInfo(callback, state);

            lock (syncRoot)
            {
                // The first queued item creates the queue, which marks the pool as started.
                EnsureStarted();

                // While items are waiting, new items go behind them, so they run in arrival order.
                if (ThreadPool.taskQueue.Count > 0)
                {
                    // Preserve task execution order. Add it to the end of the queue.
                    ThreadPool.taskQueue.Enqueue(taskInfo);
                }
                else
                {
                    // Try to schedule immeadiately
                    WorkerThread workerThread = GetPendingWorkerThread();

                    if (workerThread != null)
                    {
                        // The task is set before the worker is woken. Otherwise the worker could
                        // wake with no task.
                        workerThread.TaskInfo = taskInfo;
                        workerThread.Start();
                    }
                    else
                    {
                        ThreadPool.taskQueue.Enqueue(taskInfo);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Tells if the thread pool has started to use threads. I.e. if the task queue has been created.
        /// </summary>
        /// <returns>True if thread pool has started.</returns>
        private static bool HasStarted()
        {
            // True once any item has been queued. It never goes back to false.
            return ThreadPool.taskQueue != null;
        }

        /// <summary>
        /// Ensures the thread pool queue is initialized.
        /// </summary>
        private static void EnsureStarted()
        {
            if (ThreadPool.taskQueue == null)
            {
                ThreadPool.taskQueue = new System.Collections.Queue();
            }
        }

        /// <summary>
        /// Schedules tasks that are waiting in the internal task queue (of the thread pool). 
        /// </summary>
        /// <returns>true when any task was schedulled; otherwise false.</returns>
        private static bool ScheduleWaitingTasks()
        {
            bool scheduledAnyTask = false;

            // The count is read outside the lock as a quick test and checked again inside the
            // lock, since several workers call this at once.
            while (ThreadPool.taskQueue.Count > 0)
            {
                WorkerThread workerThread = null;

                lock (syncRoot)
                {
                    if (ThreadPool.taskQueue.Count > 0)
                    {
                        workerThread = GetPendingWorkerThread();

                        if (workerThread != null)
                        {
                            // The task is taken from the queue under the lock so that two callers
                            // cannot take the same task.
                            workerThread.TaskInfo = (TaskInfo)ThreadPool.taskQueue.Dequeue();
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        // If there is just this for free thread, but no task, it do not need to be
                        // moved.
                        break;
                    }
                }

                if (workerThread != null)
                {
                    // The worker is woken outside the lock so the lock is not held while it
                    // starts.
                    workerThread.Start();
                    scheduledAnyTask = true;
                }
            }

            return scheduledAnyTask;
        }

        /// <summary>
        /// Retrieves a pending worker thread.
        /// </summary>
        /// <returns>Null when no pending thread is avaialble.</returns>
        private static WorkerThread GetPendingWorkerThread()
        {
            // Get pending thread. It is assumed that threads are allocated from the beginning.
            WorkerThread workerThread = null;

            // The lowest slot wins. An empty slot gets a new worker, or an idle worker is reused.
            // If every slot is busy, the result is null.
            for (int i = 0; i < ThreadPool.workerThreadPool.Length; i++)
            {
                if (ThreadPool.workerThreadPool[i] == null)
                {
                    // A new worker starts its thread at once and blocks on its start event until
                    // it is set.
                    ThreadPool.workerThreadPool[i] = new WorkerThread(i);
                    workerThread = ThreadPool.workerThreadPool[i];
                }
                else
                {
                    if (!ThreadPool.workerThreadPool[i].IsWorking)
                    {
                        workerThread = ThreadPool.workerThreadPool[i];
                    }
                }

                if (workerThread != null)
                {
                    break;
                }
            }

            return workerThread;
        }

        /// <summary>
        /// WorkerThread provides a Thread, Start event and some controlling properties.
        /// </summary>
        internal class WorkerThread
        {
            private int threadId;
            private TaskInfo taskInfo;
            private Thread workerThread;
            private AutoResetEvent startEvent;
            /// <summary>
            /// Set by Stop and checked after each wake-up, so a stopped worker leaves its loop
            /// instead of running a task.
            /// </summary>
            private bool stop;

            internal WorkerThread(int threadId)
            {
                this.threadId = threadId;
                startEvent = new AutoResetEvent(false);
                workerThread = new Thread(Work);
                // The thread starts in the constructor and first blocks in Wait.
                Run();
            }

            internal int ThreadId
            {
                get { return this.threadId; }
            }

            internal bool IsWorking
            {
                // Busy from the moment a task is assigned until the task finishes. Slot selection
                // relies on this flag.
                get { return this.taskInfo != null; }
            }

            internal TaskInfo TaskInfo
            {
                get { return this.taskInfo; }
                set { this.taskInfo = value; }
            }

            internal void Stop()
            {
                stop = true;
                // The event is set so a waiting worker wakes, sees the stop flag and exits.
                startEvent.Set();
            }

            internal void Start()
            {
                startEvent.Set();
            }

            internal void Wait()
            {
                startEvent.WaitOne();
            }

            private void Run()
            {
                workerThread.Start();
            }

            private void Work()
            {
                bool keepRunning = true;

                while (keepRunning)
                {
                    Wait();

                    if (stop)
                    {
                        keepRunning = false;
                    }
                    else
                    {
                        keepRunning = ExecuteTask();
                        // The task is cleared before the queue is checked, so this worker can pick
                        // up the next waiting task.
                        this.taskInfo = null;
                        ThreadPool.ScheduleWaitingTasks();
                    }
                }
            }

            private bool ExecuteTask()
            {
                bool keepRunning = true;

                try
                {
                    // Exceptions from a task are swallowed so one failing item does not end the
                    // worker. Only an abort ends the loop.
                    this.taskInfo.ExecuteTask();
                }
                catch (ThreadAbortException)
                {
                    // Abortion of a thread is not unexpected and threads are never restarted.
                    keepRunning = false;
                }
                catch (Exception)
                {
                }

                return keepRunning;
            }
        }

        /// <summary>
        /// Contains information about one task to be executed.
        /// </summary>
        internal class TaskInfo
        {
            private WaitCallback callback;
            private Object state;

            internal TaskInfo(WaitCallback callback, object state)
            {
                this.callback = callback;
                this.state = state;
            }

            internal WaitCallback Callback
            {
                get { return this.callback; }
            }

            internal Object State
            {
                get { return this.state; }
            }

            internal void ExecuteTask()
            {
                // Called on the worker thread, with the state passed exactly as given when the
                // item was queued.
                this.callback.Invoke(state);
            }
        }
    }
}
