/*
 * Trigger registered only for "Startup" that connects a task to its singleton worker. If the
 * worker already holds a singleton object, the task is assigned to it through ITTSingleton or,
 * failing that, ITTReporter. If there is no singleton yet, the worker's OnStartup callback is
 * invoked with the task instead, and any exception it throws is logged. Tasks without a
 * "SingletonWorker" are left alone.
 */
using System;
using NLog;
namespace TorvoLin.Common.TATK
{
    public class TTSingletonStartupStatusTriggerImpl : ITTStatusTrigger, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region ITTStatusTrigger实现
        /// <summary>
        /// 监听的状态数组
        /// </summary>
        public string[] StatusArray
        {
            // A new array on each call; AddTrigger reads it once, so this trigger is filed only
            // under "Startup".
            get { return new string[] { "Startup" }; }
        }
        public void OnStatus(object task)
        {
            ITTInstance tti = task as ITTInstance;
            if (tti == null)
            {
                return;
            }
            ITTSingletonWorker tsw = null;
            tti.TryGetObject("SingletonWorker", out tsw);
            if (tsw == null)
            {
                return;
            }
            object s = tsw.Singleton;
            if (s != null)
            {
                // ITTSingleton is tried first, so an object implementing both interfaces gets its
                // task only through ITTSingleton.
                ITTSingleton it = s as ITTSingleton;
                if (it != null)
                {
                    it.Task = task;
                }
                else
                {
                    ITTReporter ir = s as ITTReporter;
                    if (ir != null)
                    {
                        ir.Task = task;
                    }
                }
            }
            else
            {
                Action<object> sa = tsw.OnStartup;
                if (sa != null)
                {
                    try
                    {
                        sa(task);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "单例任务的启动事件执行错误");
                    }
                }
            }
        }
        #endregion

        #region IDisposable接口实现
        public void Dispose()
        {
        }
        #endregion
    }
}
