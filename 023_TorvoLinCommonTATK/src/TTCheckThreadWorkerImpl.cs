/*
 * Runs a dedicated thread that checks a task each time its AutoResetEvent is set, which the task
 * timer does once a second. Each pass takes the task's lock and runs the task's "CheckWorker" and
 * then its "TimeoutChecker". The loop stops when either one returns false, when neither is
 * registered, or when the task, its LockWorker or its TaskLock is missing. lockObj keeps the loop
 * body and Dispose apart. Dispose clears the task under that lock, wakes the thread so it sees
 * __Running false, and joins it. A tick that finds either lock busy is skipped, not waited for.
 */
using NLog;
using System;
using System.Threading;

namespace TorvoLin.Common.TATK
{
    /*
     * 监控、检查线程
     */
    public class TTCheckThreadWorkerImpl : ITTThreadWorker
	{
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Held by one pass of the loop and by Dispose while it clears state; the loop only uses
        /// TryEnter, so it never waits on Dispose.
        /// </summary>
        private object lockObj = new object();

		private object __Task = null;
        private Thread __Thread = null;
		private bool __Running = false;
		private AutoResetEvent __AutoResetEvent = new AutoResetEvent(false);
        public string Name
        {
            get { return "CheckThreadWorker"; }
        }

        public AutoResetEvent AutoResetEvent
        {
            get { return __AutoResetEvent; }
        }

        /// <summary>
        /// Private, so every instance has a task and a started thread.
        /// </summary>
        private TTCheckThreadWorkerImpl ()
		{ 
		}
		
		public TTCheckThreadWorkerImpl (object param)
		{
            if (param == null)
            {
                throw new ArgumentNullException("当前正在执行的任务实例不允许为空");
            }

            __Task = param;

            __Thread = new Thread(new ThreadStart(ThreadHandler));
            // Fallback thread name; a non-empty Debugger TaskName is used as a prefix, so TaskName
            // "Import" gives "Import_TATKCheckThreadWorker".
            string taskName = "TATKCheckThreadWorker";
            ITTInstance task = param as ITTInstance;
            if (task != null)
            { 
                ITTDebugger taskDebug = null;
                task.TryGetObject("Debugger", out taskDebug);
                if (taskDebug != null)
                {
                    string _taskName = taskDebug.TaskName;
                    if (!String.IsNullOrEmpty(_taskName))
                    {
                        taskName = _taskName + "_TATKCheckThreadWorker";
                    }
                }
            }
            __Thread.Name = taskName;
            __Thread.Start();
		}
		
		private void ThreadHandler ()
		{
			__Running = true;
			
			while(__Running)
			{
				// Blocks until a timer tick or Dispose sets the event; with no ticks, the thread
				// waits indefinitely.
				__AutoResetEvent.WaitOne();

                // If Dispose holds lockObj, this pass is skipped and the loop re-tests __Running.
                if (Monitor.TryEnter(lockObj))
                {
                    //任务的执行实例
                    ITTInstance task = __Task as ITTInstance;
                    if (task == null)
                    {
                        __Running = false;
                    }
                    else
                    {
                        //任务的锁对象实例
                        ITTLockWorker lockWorker = task.GetObject<ITTLockWorker>("LockWorker");
                        if (lockWorker == null)
                        {
                            __Running = false;
                        }
                        else
                        {
                            // TryEnter on the task lock: if another thread holds it, for example a
                            // status trigger, the check is skipped until the next tick instead of
                            // blocking.
                            object taskLock = lockWorker.TaskLock;
                            if (taskLock == null)
                            {
                                __Running = false;
                            }
                            else if (Monitor.TryEnter(taskLock))
                            {
                                //检查
                                bool ret = true;
                                ITTCheckWorker checkWorker = null;
                                task.TryGetObject("CheckWorker", out checkWorker);
                                // Both checkers are optional, but at least one must be present. If
                                // both are missing, the loop ends. If CheckWorker returns true and
                                // there is no TimeoutChecker, the loop keeps running.
                                if (checkWorker != null)
                                {
                                    ret = checkWorker.Run(__Task);
                                }
                                if (!ret)
                                {
                                    __Running = false;
                                }
                                else
                                {
                                    //超时检查判断
                                    ITTTimeoutChecker timeoutChecker = null;
                                    task.TryGetObject("TimeoutChecker", out timeoutChecker);
                                    if (timeoutChecker == null)
                                    {
                                        if (checkWorker == null)
                                        {
                                            __Running = false;
                                        }
                                    }
                                    else
                                    {
                                        ret = timeoutChecker.Run(__Task);
                                        if (!ret)
                                        {
                                            __Running = false;
                                        }
                                    }
                                }
                                // Released before lockObj, in the reverse order of acquiring.
                                Monitor.Exit(taskLock);
                            }
                        }
                    }
                    Monitor.Exit(lockObj);
                }
			}
		}
		
		public void Dispose ()
		{
            if (__Thread != null)
            {
                // If the thread has already left its loop, for example after a checker returned
                // false, no signal or join is needed.
                if (__Thread.IsAlive)
                { 
                    lock (lockObj)
                    {
                        // State is cleared under lockObj, so a pass in progress finishes first;
                        // Set then wakes WaitOne so the loop sees __Running false, and Join waits
                        // for it to exit.
                        __Running = false;
                        __Task = null;
                    }
                    __AutoResetEvent.Set();
                    __Thread.Join();
                }
                __Thread = null;

                // The event is disposed only after the thread has stopped, so the loop cannot be
                // waiting on it.
                __AutoResetEvent.Dispose();
                __AutoResetEvent = null;

                lockObj = null;
            }
		}
	}
}
