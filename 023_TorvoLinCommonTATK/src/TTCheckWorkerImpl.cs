/*
 * Periodic health check that a caller invokes repeatedly through Run, passing the task instance.
 * Run counts the calls and only invokes the OnCheck callback once five calls have been counted. A
 * success clears the error count and resets the task's timeout checker if that checker allows it.
 * Each failure or thrown exception adds one error. When the error count reaches ErrorMax, Run
 * returns false and sets the task's status to "Error", which TTInstanceImpl treats as a terminal
 * status.
 */
using NLog;
using System;
namespace TorvoLin.Common.TATK
{
    public class TTCheckWorkerImpl : ITTCheckWorker, ITTObject, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private bool __Enable = false;
        /// <summary>
        /// Number of calls to Run before checks begin; there is no setter, so it stays 5.
        /// </summary>
        private int __Interval = 5;
        private int __TimeCount = 0;
        private int __ErrorCount = 0;
        private int __ErrorMax = 3;
        private Func<object, bool> __OnCheck = null;
        #region ITTObject实现
        public string Name
        {
            get { return "CheckWorker"; }
        }

        public bool Enable
        {
            get { return __Enable; }
            set { __Enable = value;}
        }

        public int ErrorMax
        {
            get { return __ErrorMax; }
            set { __ErrorMax = value; }
        }

        public Func<object, bool> OnCheck
        {
            get { return __OnCheck; }
            set { __OnCheck = value; }
        }

        public bool Run(object param)
        {
            // Result for the caller: true means keep going, false only when the error limit is
            // reached.
            bool action = true;
            if (!__Enable)
            {
                return action;
            }
            try
            {
                // The counter is never set back after reaching the interval, so calls 1 to 4
                // return early and every call from the fifth on runs the check; checked arithmetic
                // turns the eventual int overflow into an exception that restarts the count at 0.
                __TimeCount = checked(__TimeCount + 1);
            }
            catch (Exception ex)
            {
                log.Error(ex, "检查任务次数过多，请和开发者联系");
                __TimeCount = 0;
            }
            if (__TimeCount < __Interval)
            {
                return action;
            }
            if (__OnCheck == null)
            {
                return action;
            }
            bool isRight = true;
            try
            {
                isRight = __OnCheck(param);
            }
            catch (Exception ex)
            {
                log.Error(ex, "执行检查任务时发生错误");
                isRight = false;
            }
            if (isRight)
            {
                // A success clears the streak, so ErrorMax counts consecutive failures only.
                __ErrorCount = 0;
                if (param != null)
                {
                    ITTInstance tti = param as ITTInstance;
                    if (tti != null)
                    {
                        ITTTimeoutChecker ttt = null;
                        tti.TryGetObject("TimeoutChecker", out ttt);
                        if (ttt != null)
                        {
                            // The timeout checker is reset only when its own IsReset flag allows
                            // it.
                            if (ttt.IsReset)
                            {
                                ttt.Reset();
                            }
                        }
                    }
                }
            }
            else
            {
                try
                {
                    __ErrorCount = checked(__ErrorCount + 1);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "检查任务错误次数过多，请和开发者联系");
                    // On error-count overflow the limit drops to 0, so this test and every later
                    // one hold and Run returns false from then on.
                    __ErrorMax = 0;
                }
            }
            // Example with ErrorMax 3: failures on calls 5, 6 and 7 give counts 1, 2 and 3, so
            // call 7 returns false and reports Error, while a success in between restarts the
            // count; an ErrorMax of 0 or less fails even a successful check here.
            if (__ErrorCount >= __ErrorMax)
            {
                action = false;
                ITTInstance tti = param as ITTInstance;
                if (tti != null)
                {
                    tti.UpdateStatus("Error");
                }
            }
            return action;
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            __OnCheck = null;
        }
        #endregion

    }
}
