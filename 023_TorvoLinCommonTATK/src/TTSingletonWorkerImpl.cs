/*
 * Holds a task's singleton object together with its startup and dispose callbacks. The startup
 * trigger reads Singleton and OnStartup, and TTInstanceImpl disposes this worker on a terminal
 * status. Dispose detaches the task from the singleton, drops the singleton reference and then
 * runs OnDispose, logging rather than throwing if it fails.
 */
using System;
using NLog;
namespace TorvoLin.Common.TATK
{
    public class TTSingletonWorkerImpl : ITTSingletonWorker, ITTObject, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region ITTObject接口实现
        public string Name
        {
            get { return "SingletonWorker"; }
        }
        #endregion

        #region IDisposable接口实现
        public void Dispose()
        {
            if (__Singleton != null)
            {
                // Mirrors the startup trigger: the task link is cleared through the same interface
                // it was set by, ITTSingleton first.
                ITTSingleton s = __Singleton as ITTSingleton;
                if (s != null)
                {
                    s.Task = null;
                    s = null;
                }
                else
                {
                    ITTReporter r = __Singleton as ITTReporter;
                    if (r != null)
                    {
                        r.Task = null;
                        r = null;
                    }
                }
                __Singleton = null;
            }

            if (__OnDispose != null)
            {
                try
                {
                    __OnDispose();
                }
                catch (Exception ex)
                {
                    log.Error(ex, "单例任务的销毁事件执行错误");
                }
                // Cleared after the call, so a second Dispose does not run the callback again.
                __OnDispose = null;
            }
        }
        #endregion

        private object __Singleton;
        public object Singleton
        {
            get { return __Singleton; }
            set { __Singleton = value; }
        }

        #region ITTSingletonWorker接口实现
        private Action<object> __OnStartup;
        public Action<object> OnStartup
        {
            get { return __OnStartup; }
            set { __OnStartup = value; }
        }

        private Action __OnDispose;
        public Action OnDispose
        {
            get { return __OnDispose; }
            set { __OnDispose = value; }
        }
        #endregion
    }
}
