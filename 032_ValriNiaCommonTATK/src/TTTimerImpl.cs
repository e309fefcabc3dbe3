/*
 * Drives a task once per second. Run starts a System.Threading.Timer whose callback, under
 * TimerLock, counts the tick, advances the enabled check and timeout workers' counters, sends the
 * elapsed seconds to the UI worker and starts a new thread for CheckTask. CheckTask takes the main
 * task lock only if it is free, runs the check worker and then the timeout worker, and disposes
 * the whole task instance when the task has stopped or either worker reports failure. That
 * instance Dispose in turn disposes this timer and clears its lock and task, so ticks arriving
 * afterwards return at once.
 */
using System;
using System.Threading;
using NLog;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 任务调度器实现。
    /// </summary>
    public class TTTimerImpl : ITTTimer
    {
        //日志实例
        private static Logger log = LogManager.GetCurrentClassLogger();

        private Timer TaskTimer = null;
        /// <summary>
        /// Null after Dispose. The callback copies it into a local first, so a tick that races with
        /// Dispose returns instead of locking on null.
        /// </summary>
        private object __TimerLock = new object();
        private object __StatusLock = new object();
        private object __Task = null;
        /// <summary>
        /// Total ticks since Run; this is the value the UI shows, and this class never resets it.
        /// </summary>
        private int __TimeCount = 0;

        #region ITTTimer 成员

        /// <summary>
        /// 任务调度器的锁定对象。
        /// </summary>
        public object TimerLock
        {
            get { return __TimerLock; }
            set { __TimerLock = value; }
        }

        /// <summary>
        /// 任务状态的锁定对象。
        /// </summary>
        public object StatusLock
        {
            get { return __StatusLock; }
            set { __StatusLock = value; }
        }

        /// <summary>
        /// 关联的任务实例对象。
        /// </summary>
        public object Task
        {
            get { return __Task; }
            set { __Task = value; }
        }

        /// <summary>
        /// 任务已执行的时间。
        /// </summary>
        public int TimeCount
        {
            get { return __TimeCount; }
            set { __TimeCount = value; }
        }

        /// <summary>
        /// 启动任务调度器。
        /// </summary>
        /// <param name="param">执行任务的参数。</param>
        public void Run(object param)
        {
            __Task = param;
            if (__Task != null)
            {
                // The first tick comes one second after Run, then one every second, with the task
                // instance passed as the callback state. With a null param no timer is created and
                // nothing runs.
                TaskTimer = new Timer(TaskTimerCallBack, __Task, 1000, 1000);
            }
        }

        #endregion

        #region IDisposable 成员

        /// <summary>
        /// 清理任务调度器实例的资源。
        /// </summary>
        public void Dispose()
        {
            //清理任务定时器
            if (TaskTimer != null)
            {
                TaskTimer.Dispose();
                TaskTimer = null;
            }

            //清理任务
            __Task = null;

            //清理定时器锁定对象
            __TimerLock = null;
        }

        #endregion

        /// <summary>
        /// 任务的定时器回调方法。
        /// </summary>
        /// <param name="param">调用方法的参数对象。</param>
        private void TaskTimerCallBack(object param)
        {
            object timerLock = __TimerLock;
            if (timerLock == null) return;
            // Held for the whole tick, so ticks do not overlap, and Shutdown, which takes the same
            // lock, waits for a tick to finish.
            lock (timerLock)
            {
                if (param != null)
                {
                    //计时+1
                    __TimeCount++;

                    //判断参数是否为任务实例
                    ITTInstance ttInstance = param as ITTInstance;
                    if (ttInstance != null)
                    {
                        //获取检测任务管理器
                        ITTCheckWorker checkWorker = ttInstance.CheckWorker;
                        // Counters advance only while a worker is enabled, so a disabled worker's
                        // count does not build up.
                        if (checkWorker != null)
                        {
                            //如果开启了检查任务
                            if (checkWorker.Enable)
                            {
                                //计数
                                checkWorker.TimeCount = checkWorker.TimeCount + 1;
                            }
                        }

                        //获取超时检测任务管理器
                        ITTTimeoutCheckWorker timeoutCheckWorker = ttInstance.TimeoutCheckWorker;
                        if (timeoutCheckWorker != null)
                        {
                            //如果开启了检查任务
                            if (timeoutCheckWorker.Enable)
                            {
                                //计数
                                timeoutCheckWorker.TimeCount = timeoutCheckWorker.TimeCount + 1;
                            }
                        }

                        //获取任务执行界面的管理器
                        ITTUIWorker uiWorker = ttInstance.UIWorker;
                        // The UI receives the timer's own total, not the check or timeout counts.
                        if (uiWorker != null)
                        {
                            //更新执行界面的计时
                            uiWorker.UpdateTime(__TimeCount);
                        }

                        //获取主任务管理器
                        ITTMainWorker mainWorker = ttInstance.MainWorker;
                        // The check runs on its own thread, so a slow OnCheck, OnError or timeout
                        // handler does not hold TimerLock. Without a main worker there is no task
                        // lock to check under, so the instance is disposed on the first tick.
                        if (mainWorker != null)
                        {
                            //新开一个线程检查任务
                            new Thread(CheckTask).Start();
                        }
                        //如果主任务管理器不存在
                        else
                        {
                            //清理任务资源
                            ttInstance.Dispose();
                        }
                    }
                }
                //停止任务定时器
                else
                {
                    if (TaskTimer != null)
                    {
                        TaskTimer.Dispose();
                        TaskTimer = null;
                    }
                }
            }
        }

        /// <summary>
        /// 检查任务及任务的超时问题。
        /// </summary>
        private void CheckTask()
        {
            // __Task is read when the thread starts. If the task was disposed in between, it is
            // null and nothing is checked.
            ITTInstance ttInstance = __Task as ITTInstance;
            if (ttInstance != null)
            {
                ITTCheckWorker checkWorker = ttInstance.CheckWorker;
                ITTTimeoutCheckWorker timeoutWorker = ttInstance.TimeoutCheckWorker;
                ITTMainWorker mainWorker = ttInstance.MainWorker;
                if(mainWorker != null)
                {
                    // Kept in a local because disposing the instance below nulls the worker's
                    // TaskLock, and Monitor.Exit in finally must release the same object.
                    object taskLock = mainWorker.TaskLock;
                    // TryEnter does not wait: if the main work or an earlier check holds the lock,
                    // this tick's check is skipped. The counters stay at or above their limits, so
                    // with Interval 5 a check skipped at tick 5 runs at tick 6.
                    if (taskLock != null)
                    {
                        //再次判断任务是否正在执行
                        if (Monitor.TryEnter(taskLock))
                        {
                            try
                            {
                            //判断任务是否已经退出
                            int curStatus = mainWorker.Status;
                            bool isOK = true;
                            // A task whose status is Stop is handled like a failed check, so a
                            // finished task is disposed at the next tick that gets the lock.
                            if (curStatus == TaskStatusEnum.Stop)
                            {
                                //任务退出了，不需要再做检查
                                isOK = false;
                            }
                            else
                            {
                                if (checkWorker != null)
                                {
                                    //检查任务是否正常，如果失败本线程方法返回FALSE
                                    isOK = checkWorker.Run(__Task);
                                }
                                // The timeout worker runs only when the check passed, so a failed
                                // check disposes the task without any timeout decision.
                                if (isOK)
                                {
                                    if (timeoutWorker != null)
                                    {
                                        isOK = timeoutWorker.Run(__Task);
                                    }
                                }
                            }

                            //如果任务检查未通过
                            if(!isOK)
                            {
                                //标明任务需要强制退出
                                ttInstance.Dispose();
                            }

                            }
                            catch (Exception ex)
                            {
                                // Exceptions, including those from Dispose, are logged, and the
                                // lock is still released in finally.
                                log.Error(ex, "检查任务时发生错误");
                            }
                            finally
                            {
                                //释放任务执行锁
                                Monitor.Exit(taskLock);
                            }
                        }
                    }
                }
            }
        }
    }
}
