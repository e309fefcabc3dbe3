/*
 * Ties together the workers that make up one running task. Run shows the UI worker, creates a
 * default TTTimerImpl when none was supplied and starts it with this instance; the timer then
 * drives the check and timeout workers. Shutdown and Cancel stop the task under its locks: they
 * first close any child task and release the parent link, then Dispose tears down every worker in
 * a fixed order. Dispose is also reached from the timer when checks fail or no main worker is set,
 * and it tells a parent task through OnChildTaskOver that this child is over.
 */
using System;
using NLog;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 任务实例的主体实现。
    /// </summary>
    public class TTInstanceImpl : ITTInstance
    {
        //日志实例
        private static Logger log = LogManager.GetCurrentClassLogger();

        private ITTMainWorker __MainWorker = null;
        private ITTUIWorker __UIWorker = null;
        private ITTCheckWorker __CheckWorker = null;
        private ITTTimeoutCheckWorker __TimeoutCheckWorker = null;
        private ITTTimer __TaskTimer = null;
        private ITTParentWorker __ParentWorker = null;
        private ITTSubWorker __SubWorker = null;
        private ITTSharedWorker __SharedWorker = null;

        #region ITTInstance 成员

        /// <summary>
        /// 主要任务的工作实例。
        /// </summary>
        public ITTMainWorker MainWorker
        {
            get { return __MainWorker; }
            set { __MainWorker = value; }
        }

        /// <summary>
        /// 界面的工作实例。
        /// </summary>
        public ITTUIWorker UIWorker
        {
            get { return __UIWorker; }
            set { __UIWorker = value; }
        }

        /// <summary>
        /// 检查任务的工作实例。
        /// </summary>
        public ITTCheckWorker CheckWorker
        {
            get { return __CheckWorker; }
            set { __CheckWorker = value; }
        }

        /// <summary>
        /// 超时检测任务的工作实例。
        /// </summary>
        public ITTTimeoutCheckWorker TimeoutCheckWorker
        {
            get { return __TimeoutCheckWorker; }
            set { __TimeoutCheckWorker = value; }
        }

        /// <summary>
        /// 任务定时器任务的工作实例。
        /// </summary>
        public ITTTimer TaskTimer
        {
            get { return __TaskTimer; }
            set { __TaskTimer = value; }
        }

        /// <summary>
        /// 父任务的工作实例。
        /// </summary>
        public ITTParentWorker ParentWorker
        {
            get { return __ParentWorker; }
            set { __ParentWorker = value; }
        }

        /// <summary>
        /// 子任务的工作实例。
        /// </summary>
        public ITTSubWorker SubWorker
        {
            get { return __SubWorker; }
            set { __SubWorker = value; }
        }

        /// <summary>
        /// 任务之间的共享资源。
        /// </summary>
        public ITTSharedWorker SharedWorker
        {
            get { return __SharedWorker; }
            set { __SharedWorker = value; }
        }

        /// <summary>
        /// 启动任务。
        /// </summary>
        public void Run()
        {
            if (__UIWorker != null)
            {
                // The UI is shown before the timer starts, so the first tick's UpdateTime already
                // has a UI to update.
                __UIWorker.Show(this);
            }
            if (__TaskTimer == null)
            {
                // Without an explicitly set timer, a default one-second TTTimerImpl is created
                // here.
                __TaskTimer = new TTTimerImpl();
            }
            // Passing this instance as the timer state is what lets the timer reach the check,
            // timeout, UI and main workers.
            __TaskTimer.Run(this);
        }

        /// <summary>
        /// 强制关闭任务。
        /// </summary>
        public void Shutdown()
        {
            // Shutdown does nothing unless a timer and a main worker with a live TaskLock both
            // exist. After a Dispose all three are gone, so a second Shutdown is a no-op.
            if (__TaskTimer != null)
            {
                // Holding the timer lock keeps a tick from running during teardown. Holding the
                // task lock waits for any check in progress, which holds that lock through
                // Monitor.TryEnter.
                lock (__TaskTimer.TimerLock)
                {
                    if (__MainWorker != null)
                    {
                        if (__MainWorker.TaskLock != null)
                        {
                            // The lock statement keeps its own reference to the lock object, so
                            // Dispose nulling MainWorker.TaskLock inside does not stop the lock
                            // from being released.
                            lock (__MainWorker.TaskLock)
                            {
                                //关闭子任务
                                if (__SubWorker != null)
                                {
                                    ITTInstance subTTInstance = __SubWorker.Task as ITTInstance;
                                    if (subTTInstance != null)
                                    {
                                        try
                                        {
                                            // A failure while shutting down the child is logged,
                                            // so the rest of this task is still torn down.
                                            subTTInstance.Shutdown();
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error(ex, "强制关闭子任务时发生错误");
                                        }
                                    }
                                    // The child link is cleared here, so the Dispose below does
                                    // not dispose the sub worker again.
                                    __SubWorker.Task = null;
                                    __SubWorker = null;
                                }

                                //结束父任务
                                if (__ParentWorker != null)
                                {
                                    // The parent worker is disposed and cleared before Dispose, so
                                    // Dispose's parent branch is skipped on this path. The
                                    // parent's SubWorker.Task is not cleared and OnChildTaskOver
                                    // is not called.
                                    __ParentWorker.Dispose();
                                    __ParentWorker = null;
                                }

                                //清理任务
                                Dispose();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 取消任务。
        /// </summary>
        public void Cancel()
        {
            // Like Shutdown, Cancel needs a main worker with a live TaskLock, but it does not take
            // the timer lock.
            if (__MainWorker != null)
            {
                if (__MainWorker.TaskLock != null)
                {
                    lock (__MainWorker.TaskLock)
                    {
                        //判断任务是否可以取消
                        bool canCancel = true;
                        // With no OnCancel delegate the task can always be cancelled. A delegate
                        // returning false leaves the task running and untouched.
                        if (__MainWorker.OnCancel != null)
                        {
                            canCancel = __MainWorker.OnCancel(this);
                        }

                        //如果任务可以取消
                        if (canCancel)
                        {
                            //关闭子任务
                            if (__SubWorker != null)
                            {
                                ITTInstance subTTInstance = __SubWorker.Task as ITTInstance;
                                if (subTTInstance != null)
                                {
                                    // The child is cancelled, not shut down, so its own OnCancel
                                    // may refuse. Its link is dropped here either way, and an
                                    // exception from it is not caught.
                                    subTTInstance.Cancel();
                                }
                                __SubWorker.Task = null;
                                __SubWorker = null;
                            }

                            //结束父任务
                            if (__ParentWorker != null)
                            {
                                __ParentWorker.Dispose();
                                __ParentWorker = null;
                            }

                            //清理任务
                            Dispose();
                        }
                    }
                }
            }
        }

        #endregion

        #region IDisposable 成员

        /// <summary>
        /// 清理任务的资源。
        /// </summary>
        public void Dispose()
        {
            //清理任务调度器
            if (__TaskTimer != null)
            {
                // The timer goes first, so no further tick starts checks against workers being
                // disposed.
                __TaskTimer.Dispose();
                __TaskTimer = null;
            }

            //清理任务执行界面
            if (__UIWorker != null)
            {
                __UIWorker.Dispose();
                __UIWorker = null;
            }

            //清理超时检测任务
            if (__TimeoutCheckWorker != null)
            {
                __TimeoutCheckWorker.Dispose();
                __TimeoutCheckWorker = null;
            }

            //清理检测任务
            if (__CheckWorker != null)
            {
                __CheckWorker.Dispose();
                __CheckWorker = null;
            }

            //清理子任务
            if (__SubWorker != null)
            {
                // Reached only when Shutdown or Cancel has not already cleared the sub link, as on
                // the timer's failure path.
                __SubWorker.Dispose();
                __SubWorker = null;
            }

            //清理任务共享的资源
            if (__SharedWorker != null)
            {
                __SharedWorker.Dispose();
                __SharedWorker = null;
            }

            //清理父任务的回调类
            if (__ParentWorker != null)
            {
                // The parent's sub link is cleared, so the parent no longer reaches this finished
                // child.
                ITTInstance parentTTInstance = __ParentWorker.Task as ITTInstance;
                if (parentTTInstance != null)
                {
                    ITTSubWorker subTTWorker = parentTTInstance.SubWorker;
                    if (subTTWorker != null)
                    {
                        subTTWorker.Task = null;
                    }
                }

                //调用子任务结束的委托
                Action<object> onChildTaskOver = __ParentWorker.OnChildTaskOver;
                // OnChildTaskOver receives the parent's task object, not this instance. Its
                // exceptions are logged so cleanup continues.
                if (onChildTaskOver != null)
                {
                    try
                    {
                        onChildTaskOver(__ParentWorker.Task);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "调用子任务结束的委托时发生错误");
                    }
                }

                __ParentWorker.Dispose();
                __ParentWorker = null;
            }

            //清理主任务
            if (__MainWorker != null)
            {
                // The main worker is disposed last. Its Dispose sets the ARE, releasing any thread
                // waiting on the task, and nulls TaskLock, which makes later Shutdown and Cancel
                // calls return early.
                __MainWorker.Dispose();
                __MainWorker = null;
            }
        }

        #endregion
    }
}
