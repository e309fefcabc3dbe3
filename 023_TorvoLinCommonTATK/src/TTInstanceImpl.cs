/*
 * A task instance that owns a container of named helper objects and drives the task's lifecycle
 * through status changes. Run, Shutdown and Cancel each take the lock object from the "LockWorker"
 * and call UpdateStatus while holding it. UpdateStatus hands the new status to the "StatusWorker"
 * so its triggers can react, then reacts itself. Any status other than Startup or Running is
 * terminal: the instance disposes its container and its singleton worker, after which the
 * container field is null. Cancel does its work on a separate thread.
 */
using NLog;
using System;
using System.Threading;

namespace TorvoLin.Common.TATK
{
    public class TTInstanceImpl : ITTInstance, ITTContainer, IDisposable, ITTStatusTrigger, ITTObject
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region ITTObject接口实现
        public string Name
        {
            get { return "Instance"; }
        }
        #endregion

        #region ITTStatusTrigger接口实现
        /// <summary>
        /// 监听的状态数组
        /// </summary>
        public string[] StatusArray
        {
            // Null here means no specific status list; TTStatusWorkerImpl.AddTrigger files such a
            // trigger under "ALL".
            get { return null; }
        }
        #endregion

        /// <summary>
        /// 更新状态
        /// </summary>
        public void UpdateStatus(string param)
        {
            // A null or empty status is ignored, so no trigger runs.
            if (string.IsNullOrEmpty(param))
            {
                return;
            }
            ITTStatusWorker tsw = null;
            __Container.TryGetObject("StatusWorker", out tsw);
            if (tsw == null)
            {
                // The status worker is created on first use, and its constructor registers the
                // built-in triggers.
                tsw = new TTStatusWorkerImpl();
                __Container.AddObject(tsw);
            }
            tsw.Status = param;
            // Triggers run first, so they can still reach the container's workers before the
            // instance's own OnStatus below disposes the container on a terminal status.
            tsw.OnStatus(this);
            OnStatus(this);
        }

        #region ITTContainer接口实现
        /// <summary>
        /// 添加对象
        /// </summary>
        public void AddObject(ITTObject param)
        {
            __Container.AddObject(param);
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        public T GetObject<T>(string param)
        {
            return __Container.GetObject<T>(param);
        }

        /// <summary>
        /// 防守获取容器中的对象
        /// </summary>
        public bool TryGetObject<T>(string name, out T t)
        {
            return __Container.TryGetObject<T>(name, out t);
        }

        /// <summary>
        /// 移除对象
        /// </summary>
        public T RemoveObject<T>(string name)
        {
            return __Container.RemoveObject<T>(name);
        }
        #endregion

        #region ITTStatusTrigger接口实现
        /// <summary>
        /// 处理状态转换
        /// </summary>
        public void OnStatus(object param)
        {
            // Reads the status back from the "StatusWorker", so it matches what the triggers just
            // saw.
            string status = TTStatusHelper.GetStatus(param);
            if (string.IsNullOrEmpty(status))
            {
                return;
            }
            switch (status)
            {
                case "Startup":
                case "Running":
                    break;
                default:
                    // The singleton worker is taken out of the container before the container is
                    // disposed and is disposed separately afterwards.
                    ITTSingletonWorker tsw = __Container.RemoveObject<ITTSingletonWorker>("SingletonWorker");
                    Dispose(); //任务的销毁
                    if (tsw != null)
                    {
                        tsw.Dispose();
                        tsw = null;
                    }
                    break;
            }
        }
        #endregion

        #region IDisposable实现
        public void Dispose()
        {
            // A second call finds the field null and does nothing; code that later uses the
            // container must allow for it being null.
            if (__Container != null)
            {
                __Container.Dispose();
                __Container = null;
            }
        }
        #endregion

        /// <summary>
        /// 开始执行任务
        /// </summary>
        public void Run()
        {
            ITTLockWorker tlw = null;
            __Container.TryGetObject("LockWorker", out tlw);
            // Without a lock worker or a lock object, Run does nothing and no Startup status is
            // set.
            if (tlw == null)
            {
                return;
            }
            object tl = tlw.TaskLock;
            if (tl == null)
            {
                return;
            }
            lock (tl)
            {
                // Holding the task lock keeps Startup from overlapping Shutdown and Cancel, which
                // take the same lock.
                UpdateStatus("Startup");
            }
        }

        /// <summary>
        /// 停止任务
        /// </summary>
        public void Shutdown()
        {
            ITTLockWorker tlw = null;
            __Container.TryGetObject("LockWorker", out tlw);
            if (tlw == null)
            {
                return;
            }
            object tl = tlw.TaskLock;
            if (tl == null)
            {
                return;
            }
            lock (tl)
            {
                ITTCancelWorker ttk = null;
                __Container.TryGetObject("CancelWorker", out ttk);
                if (ttk != null)
                { //执行任务的停止逻辑，不需要管返回
                    // The cancel worker's result is ignored, and Shutdown status is set either
                    // way.
                    ttk.Run(this);
                }
                UpdateStatus("Shutdown");
            }
        }

        /// <summary>
        /// 取消任务
        /// </summary>
        public void Cancel()
        {
            // Cancel returns at once; the work runs on a new foreground thread, which waits on the
            // task lock if Run or Shutdown holds it.
            Thread t = new Thread(delegate ()
            {
                ITTLockWorker tlw = null;
                // The field is read into a local because the instance may be disposed on another
                // thread, which sets the field to null.
                ITTContainer container = __Container;
                if (container == null)
                {
                    return;
                }
                container.TryGetObject("LockWorker", out tlw);
                if (tlw == null)
                {
                    return;
                }
                object tl = tlw.TaskLock;
                if (tl == null)
                {
                    return;
                }
                lock (tl)
                {
                    // Checked again under the lock, since a Shutdown or terminal status that held
                    // the lock may have disposed the instance while this thread waited.
                    if (__Container == null)
                    {
                        return;
                    }
                    bool action = true;
                    ITTCancelWorker ttk = null;
                    __Container.TryGetObject("CancelWorker", out ttk);
                    if (ttk != null)
                    { //执行任务的取消逻辑
                        // A false result from the cancel worker leaves the status unchanged.
                        action = ttk.Run(this);
                    }
                    if (action)
                    {
                        UpdateStatus("Cancel");
                    }
                }
            });
            t.Name = "CancelTaskThread";
            t.Start();
        }

        /// <summary>
        /// Holds every helper worker of this task; Dispose sets it to null.
        /// </summary>
        private ITTContainer __Container = new TTContainerImpl();

        public TTInstanceImpl()
        {
            // A lock worker and a resource worker are registered up front; the status worker is
            // added later by UpdateStatus.
            __Container.AddObject(new TTLockWorkerImpl());
            __Container.AddObject(new TTResourceWorkerImpl());
        }
    }
}
