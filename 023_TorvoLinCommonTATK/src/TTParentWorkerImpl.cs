/*
 * Links a child task to its parent: it holds the parent task object, a callback for when a child
 * task ends, a shared worker and its own resource worker. Only the resource worker is owned.
 * Dispose disposes it and merely drops the task, callback and shared worker references, so their
 * owners must release them.
 */
using System;
using Mimevan.Tools;
using NLog;

namespace TorvoLin.Common.TATK
{
    public class TTParentWorkerImpl : ITTParentWorker, ITTObject, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Created with the worker; the ResourceWorker property returns null after Dispose.
        /// </summary>
        private ITTResourceWorker __ResourceWorker = new TTResourceWorkerImpl();
        private object __Task;
        private Action<object> __OnChildTaskOver;

        private ITTSharedWorker __SharedWorker;
        #region ITTObject接口实现
        public string Name
        {
            get { return "ParentWorker"; }
        }
        #endregion

        #region ITTParentWorker接口实现
        public object Task
        {
            get { return __Task; }
            set { __Task = value; }
        }

        public Action<object> OnChildTaskOver
        {
            get { return __OnChildTaskOver; }
            set { __OnChildTaskOver = value; }
        }

        public ITTSharedWorker SharedWorker
        {
            get { return __SharedWorker; }
            set { __SharedWorker = value; }
        }

        public ITTResourceWorker ResourceWorker
        {
            get { return __ResourceWorker; }
        }

        public void Dispose()
        {
            if (__ResourceWorker != null)
            {
                __ResourceWorker.Dispose();
                __ResourceWorker = null;
            }
            __Task = null;
            __OnChildTaskOver = null;
            __SharedWorker = null;
        }
        #endregion
    }
}
