/*
 * Decides when a running task has overrun its allowed time. The task timer adds one to TimeCount
 * each tick while Enable is set, and the check worker may call Reset after a passing check. Run is
 * called from the timer's check thread only when the check worker passed, and it compares the
 * count with the limits. In single-stage mode the task times out at Total; in two-stage mode,
 * chosen by BackWait, reaching FrontTotal closes the task UI and reaching BackTotal times the task
 * out. A timeout returns false, which makes the timer dispose the task, while the OnTimeout
 * handler or the UI's timeout method runs only when IsError is set.
 */
using System;
using NLog;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 任务超时检测任务的工作实现。
    /// </summary>
    public class TTTimeoutCheckWorkerImpl : ITTTimeoutCheckWorker
    {
        //日志实例
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Off by default. While off, the timer does not advance the count, Reset does nothing and
        /// Run always returns true.
        /// </summary>
        private bool __Enable = false;
        private object __CheckLock = new object();
        /// <summary>
        /// Set from outside; it gates only the timeout handler, not the false result of Run.
        /// </summary>
        private bool __IsError = false;
        /// <summary>
        /// Read by the check worker: when set, each passing check calls Reset and restarts the
        /// countdown, so the task times out only after that many ticks without a passing check.
        /// </summary>
        private bool __IsReset = false;
        /// <summary>
        /// Selects two-stage mode, which uses FrontTotal and BackTotal instead of Total.
        /// </summary>
        private bool __BackWait = false;
        /// <summary>
        /// Limits are counted in timer ticks, one per second with TTTimerImpl. BackTotal is tested
        /// before FrontTotal, so if FrontTotal is not below BackTotal the UI-close stage is never
        /// reached.
        /// </summary>
        private int __Total = 5;
        private int __FrontTotal = 3;
        private int __BackTotal = 5;
        /// <summary>
        /// Only the timer increments it and only Reset clears it. Run reads it without changing it,
        /// so once a limit is reached every later Run keeps reporting a timeout.
        /// </summary>
        private int __TimeCount = 0;
        private Action<object> __OnTimeout = null;

        #region ITTTimeoutCheckWorker 成员

        /// <summary>
        /// 设置超时检测任务是否开启。
        /// </summary>
        public bool Enable
        {
            get { return __Enable; }
            set { __Enable = value; }
        }

        /// <summary>
        /// 超时检测任务的锁对象。
        /// </summary>
        public object CheckLock
        {
            get { return __CheckLock; }
            set { __CheckLock = value; }
        }

        /// <summary>
        /// 超时检测任务是否执行发生过发生过错误。
        /// </summary>
        public bool IsError
        {
            get { return __IsError; }
            set { __IsError = value; }
        }

        /// <summary>
        /// 是否需要重新计时超时检测的时间。
        /// </summary>
        public bool IsReset
        {
            get { return __IsReset; }
            set { __IsReset = value; }
        }

        /// <summary>
        /// 设置是否判断等待时间的后半段。
        /// </summary>
        public bool BackWait
        {
            get { return __BackWait; }
            set { __BackWait = value; }
        }

        /// <summary>
        /// 执行允许的总共时间，超过该时间执行超时的方法。
        /// </summary>
        public int Total
        {
            get { return __Total; }
            set { __Total = value; }
        }

        /// <summary>
        /// 执行允许的前时间，超过该时间判断任务是否结束。
        /// </summary>
        public int FrontTotal
        {
            get { return __FrontTotal; }
            set { __FrontTotal = value; }
        }

        /// <summary>
        /// 执行允许的后时间，超过该时间执行超时处理。
        /// </summary>
        public int BackTotal
        {
            get { return __BackTotal; }
            set { __BackTotal = value; }
        }

        /// <summary>
        /// 超时检测任务的当前计时。
        /// </summary>
        public int TimeCount
        {
            get { return __TimeCount; }
            set { __TimeCount = value; }
        }

        /// <summary>
        /// 任务超时处理方法。
        /// </summary>
        public Action<object> OnTimeout
        {
            get { return __OnTimeout; }
            set { __OnTimeout = value; }
        }

        /// <summary>
        /// 手动重置超时检测任务的计时器。
        /// </summary>
        public void Reset()
        {
            //如果超时检测为开启状态
            if (__Enable)
            {
                //清零时间计数器
                __TimeCount = 0;
            }
        }

        /// <summary>
        /// 执行超时检测任务的方法。
        /// </summary>
        /// <param name="param">任务的参数。</param>
        /// <returns>是否未超时。</returns>
        public bool Run(object param)
        {
            //超时检查结果，检测超时默认成功状态
            bool isOK = true;

            //判断超时检测任务是否开启
            if (__Enable)
            {
                //判断是否等待后半段
                if (__BackWait)
                {
                    //判断是否超过了后半段的总时间
                    if (__TimeCount >= __BackTotal)
                    {
                        //判断是否所有的检查任务均失败
                        if (__IsError)
                        {
                            //如果设置了超时处理方法
                            if (__OnTimeout != null)
                            {
                                //调用超时处理方法
                                try
                                {
                                    // A custom handler takes precedence over the UI worker. Its
                                    // exceptions are logged, and the timeout is still reported.
                                    __OnTimeout(param);
                                }
                                catch (Exception ex)
                                {
                                    log.Error(ex, "执行任务超时方法时发生错误");
                                }
                            }
                            //如果没有设置超时处理方法
                            else
                            {
                                // Without OnTimeout, the UI worker's OnTimeout is used, and it
                                // waits for the UI thread to run it. If param is not an
                                // ITTInstance or has no UI, nothing is notified.
                                ITTInstance ttInstance = param as ITTInstance;
                                if (ttInstance != null)
                                {
                                    ITTUIWorker uiWorker = ttInstance.UIWorker;
                                    if (uiWorker != null)
                                    {
                                        //调用任务执行界面的超时方法
                                        try
                                        {
                                            uiWorker.OnTimeout(param);
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error(ex, "执行任务超时方法时发生错误");
                                        }
                                    }
                                }
                            }
                        }

                        //设置超时状态
                        isOK = false;
                    }
                    //如果等待时间不够
                    else
                    {
                        //判断是否超过了前半段总时间
                        if (__TimeCount >= __FrontTotal)
                        {
                            // Between FrontTotal and BackTotal: with the defaults 3 and 5 the UI
                            // is closed at ticks 3 and 4 and the timeout comes at tick 5. The
                            // close repeats on each run in this window; the task keeps running and
                            // Run returns true.
                            ITTInstance ttInstance = param as ITTInstance;
                            if (ttInstance != null)
                            {
                                ITTUIWorker uiWorker = ttInstance.UIWorker;
                                if (uiWorker != null)
                                {
                                    //关闭任务执行界面
                                    try
                                    {
                                        uiWorker.Close();
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "关闭任务执行界面时发生错误");
                                    }
                                }
                            }
                        }
                        //如果等待前半段时间不够
                        else
                        {
                            //任务已完成，不需要继续判定
                            log.Debug("任务超时检测任务执行完成：任务未超时");
                        }
                    }
                }
                //不需要判断后半段
                else
                {
                    //判断本次检查是否超过了预定时间
                    if (__TimeCount >= __Total)
                    {
                        //判断是否所有的检查任务均失败
                        if (__IsError)
                        {
                            //如果设置了超时处理方法
                            if (__OnTimeout != null)
                            {
                                //调用超时处理方法
                                try
                                {
                                    // Same handling as the two-stage timeout above.
                                    __OnTimeout(param);
                                }
                                catch (Exception ex)
                                {
                                    log.Error(ex, "执行任务超时方法时发生错误");
                                }
                            }
                            //如果没有设置超时处理方法
                            else
                            {
                                ITTInstance ttInstance = param as ITTInstance;
                                if (ttInstance != null)
                                {
                                    ITTUIWorker uiWorker = ttInstance.UIWorker;
                                    if (uiWorker != null)
                                    {
                                        //调用任务执行界面的超时方法
                                        try
                                        {
                                            uiWorker.OnTimeout(param);
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error(ex, "执行任务超时方法时发生错误");
                                        }
                                    }
                                }
                            }
                        }

                        //设置超时状态
                        isOK = false;
                    }
                }
            }

            // true means no timeout yet; with the defaults in single-stage mode, the first Run at
            // a count of 5 or more returns false.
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
            __OnTimeout = null;
        }

        #endregion
    }
}
