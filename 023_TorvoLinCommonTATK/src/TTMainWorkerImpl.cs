/*
 * Holds the event and the result for a task's main work: an AutoResetEvent that callers can set
 * and wait on, and an object slot for the result. Both are plain get/set properties with no
 * locking, and Dispose neither closes the event nor clears the result.
 */
using System;
using System.Threading;
using NLog;
namespace TorvoLin.Common.TATK
{
    public class TTMainWorkerImpl : ITTMainWorker, ITTObject, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private AutoResetEvent __ARE;
        private object __TaskResult;
        #region ITTObject接口实现
        public string Name
        {
            get { return "MainWorker"; }
        }
        #endregion

        #region ITTMainWorker接口实现
        public AutoResetEvent ARE
        {
            get { return __ARE; }
            set { __ARE = value; }
        }

        public object TaskResult
        {
            get { return __TaskResult; }
            set { __TaskResult = value; }
        }
        #endregion

        #region IDisposable接口实现
        public void Dispose()
        {
            
        }
        #endregion
    }
}
