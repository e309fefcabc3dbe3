/*
 * Runs a periodic health check for a task. The task timer adds one to TimeCount each tick while
 * Enable is set, and Run calls the OnCheck delegate whenever the count has reached Interval, then
 * restarts the count. Consecutive failures, including exceptions thrown by OnCheck, are counted.
 * Once ErrorMax is reached the failure goes to OnError or, without it, to the task instance's UI
 * worker, and Run returns false so the timer disposes the task. A passing check clears the error
 * count and, when requested, restarts the instance's timeout countdown.
 */
using System;
using NLog;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 检查任务的工作实现。
    /// </summary>
    public class TTCheckWorkerImpl : ITTCheckWorker
    {
        //日志实例
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Guards writes to __TimeCount, which the timer thread increments while a separate check
        /// thread resets it.
        /// </summary>
        private object __TaskLock = new object();
        private bool __Enable = false;
        /// <summary>
        /// Counted in timer ticks; with the one-second TTTimerImpl the default of 5 means a check
        /// every five seconds.
        /// </summary>
        private int __Interval = 5;
        private int __TimeCount = 0;
        /// <summary>
        /// Counts consecutive failed checks only; any passing check sets it back to 0.
        /// </summary>
        private int __ErrorCount = 0;
        /// <summary>
        /// With the default of 3 and Interval 5, failures at ticks 5, 10 and 15 make the check at
        /// tick 15 report the task as failed. The count is not cleared at the limit, and an
        /// ErrorMax of 0 or less makes even a passing check report failure.
        /// </summary>
        private int __ErrorMax = 3;
        private Func<object, bool> __OnCheck = null;
        private Action<object> __OnError = null;

        #region ITTCheckWorker 成员

        /// <summary>
        /// 任务锁对象。
        /// </summary>
        public object TaskLock
        {
            get { return __TaskLock; }
            set { __TaskLock = value; }
        }

        /// <summary>
        /// 检查任务是否开启。
        /// </summary>
        public bool Enable
        {
            get { return __Enable; }
            set { __Enable = value; }
        }

        /// <summary>
        /// 检查任务的间隔时间，默认是5秒。
        /// </summary>
        public int Interval
        {
            get { return __Interval; }
            set { __Interval = value; }
        }

        /// <summary>
        /// 检查任务的当前时间。
        /// </summary>
        public int TimeCount
        {
            get { return __TimeCount; }
            set
            {
                // The TimeCount setter must not be used after Dispose: Dispose nulls this lock,
                // and locking on null throws.
                lock (__TaskLock)
                {
                    __TimeCount = value;
                }
            }
        }

        /// <summary>
        /// 检查任务的错误次数。
        /// </summary>
        public int ErrorCount
        {
            get { return __ErrorCount; }
            set { __ErrorCount = value; }
        }

        /// <summary>
        /// 检查任务执行错误最大次数。
        /// </summary>
        public int ErrorMax
        {
            get { return __ErrorMax; }
            set { __ErrorMax = value; }
        }

        /// <summary>
        /// 检查任务的回调方法。
        /// </summary>
        public Func<object, bool> OnCheck
        {
            get { return __OnCheck; }
            set { __OnCheck = value; }
        }

        /// <summary>
        /// 检查任务执行错误的回调方法。
        /// </summary>
        public Action<object> OnError
        {
            get { return __OnError; }
            set { __OnError = value; }
        }

        /// <summary>
        /// 启动检查任务的方法。
        /// </summary>
        /// <param name="param">任务的传入参数。</param>
        /// <returns>任务是否正常。</returns>
        public bool Run(object param)
        {
            //任务运行状态
            bool isOK = true;

            // A disabled worker never checks, never resets its count and always reports the task
            // as OK.
            if (__Enable)
            {
                //判断检查任务是否达到检测期限
                if (__TimeCount >= __Interval)
                {
                    //如果设置了检查任务的行为
                    if (__OnCheck != null)
                    {
                        //暂时置为成功状态
                        bool isSucc = true;
                        // An exception from OnCheck is logged and handled exactly like a false
                        // result.
                        try
                        {
                            //执行检查任务的行为
                            isSucc = __OnCheck(param);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "执行检查任务时发生错误");
                            isSucc = false;
                        }

                        //根据状态判断检查任务是否执行成功
                        if (isSucc)
                        {
                            //清零错误计数
                            __ErrorCount = 0;

                            //判断是否需要清零超时时间
                            ITTTimeoutCheckWorker timeoutWorker = null;
                            // The timeout countdown restarts only when param is the task instance
                            // and its timeout worker has IsReset set. Otherwise a passing check
                            // leaves the timeout running.
                            ITTInstance ttInstance = param as ITTInstance;
                            if (ttInstance != null)
                            {
                                timeoutWorker = ttInstance.TimeoutCheckWorker;
                            }
                            if (timeoutWorker != null)
                            {
                                if (timeoutWorker.IsReset)
                                {
                                    timeoutWorker.Reset();
                                }
                            }
                        }
                        //如果检查的任务出错
                        else
                        {
                            //计算错误次数
                            __ErrorCount++;
                        }

                        //如果错误次数已达到预定次数
                        if (__ErrorCount >= __ErrorMax)
                        {
                            //如果设置了任务的失败处理方法
                            if (__OnError != null)
                            {
                                // A custom OnError handler takes precedence. An exception from it
                                // is logged, and the task is still reported as failed.
                                try
                                {
                                    __OnError(param);
                                }
                                catch (Exception ex)
                                {
                                    log.Error(ex, "无法调用任务检查失败的方法");
                                }
                            }
                            //如果没有设置任务失败的处理方法
                            else
                            {
                                // Without OnError, the UI worker's OnError is the fallback. If
                                // param is not an ITTInstance or has no UI worker, the failure
                                // shows only through the false return.
                                ITTUIWorker uiWorker = null;
                                ITTInstance ttInstance = param as ITTInstance;
                                if (ttInstance != null)
                                {
                                    uiWorker = ttInstance.UIWorker;
                                }
                                if (uiWorker != null)
                                {
                                    try
                                    {
                                        uiWorker.OnError(param);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法调用任务检查失败的方法");
                                    }
                                }
                            }

                            //设置任务执行失败
                            isOK = false;
                        }
                    }

                    //清零当前任务计时
                    lock (__TaskLock)
                    {
                        // Reached whenever the interval elapsed, even when OnCheck is null, so the
                        // next check comes Interval ticks later.
                        __TimeCount = 0;
                    }
                }
            }

            return isOK;
        }

        #endregion

        #region IDisposable 成员

        /// <summary>
        /// 清理任务资源。
        /// </summary>
        public void Dispose()
        {
            //清理委托
            __OnCheck = null;
            // Only references are cleared; the counters keep their values.
            __OnError = null;
            //清理锁对象
            __TaskLock = null;
        }

        #endregion
    }
}
