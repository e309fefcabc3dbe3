/*
 * Ties a task's check thread to its lifecycle. On "Startup" it creates a TTCheckThreadWorkerImpl,
 * whose constructor starts the thread, and registers it on the task; if one is already there, it
 * logs an error instead. "Running" and empty statuses do nothing. Any other status removes the
 * worker and disposes it on a separate, named thread.
 */
using NLog;
using System;
using System.Threading;

namespace TorvoLin.Common.TATK
{
    public class TTCheckThreadALLStatusTriggerImpl : ITTStatusTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public string[] StatusArray
        {
            get
            {
                return null;
            }
        }

        public void OnStatus(object task)
        {
            string status = TTStatusHelper.GetStatus(task);
            if (String.IsNullOrEmpty(status))
            {
                return;
            }

            switch (status)
            {
                case "Startup":
                    {
                        ITTInstance instance = task as ITTInstance;
                        if (instance == null)
                        {
                            break;
                        }

                        ITTThreadWorker threadWorker = null;
                        instance.TryGetObject("CheckThreadWorker", out threadWorker);
                        if (threadWorker == null)
                        {
                            // The constructor starts the thread immediately; the thread then waits
                            // for the task timer to signal it.
                            threadWorker = new TTCheckThreadWorkerImpl(task);
                            instance.AddObject(threadWorker);
                        }
                        else
                        {
                            log.Error("检查任务线程已启动");
                        }
                    }
                    break;

                case "Running":
                    {
                    }
                    break;

                default:
                    {
                        ITTInstance instance = task as ITTInstance;
                        if (instance == null)
                        {
                            break;
                        }

                        // Removed first so the timer callback, which looks the worker up by the
                        // same name, stops signalling it.
                        ITTThreadWorker threadWorker = instance.RemoveObject<ITTThreadWorker>("CheckThreadWorker");
                        if (threadWorker == null)
                        {
                            break;
                        }
                        // Disposal joins the worker's thread; running it on a thread of its own
                        // returns control to the status caller at once, and if OnStatus is ever
                        // called from the worker's own thread, an inline Join would wait on
                        // itself.
                        Thread th = new Thread(() =>
                        {
                            threadWorker.Dispose();
                            threadWorker = null;
                        });
                        th.Name = "DisposeCheckThreadWorker";
                        th.Start();                        
                    }
                    break;
            }
        }

        public void Dispose()
        {
        }
    }
}
