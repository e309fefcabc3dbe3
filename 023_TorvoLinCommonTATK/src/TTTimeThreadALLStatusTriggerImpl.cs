/*
 * Ties a task's time-counting thread to its lifecycle. On "Startup" it creates a
 * TTTimeThreadWorkerImpl, whose constructor starts the thread, and registers it, or logs an error
 * if one already exists. "Running" and empty statuses are ignored. Any other status removes the
 * worker and disposes it on a separate, named thread.
 */
using NLog;
using System;
using System.Threading;

namespace TorvoLin.Common.TATK
{
    public class TTTimeThreadALLStatusTriggerImpl : ITTStatusTrigger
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
                        instance.TryGetObject("TimeThreadWorker", out threadWorker);
                        if (threadWorker == null)
                        {
                            // Registered so that the task timer's callback finds it under
                            // "TimeThreadWorker" and signals it once a second.
                            threadWorker = new TTTimeThreadWorkerImpl(task);
                            instance.AddObject(threadWorker);
                        }
                        else
                        {
                            log.Error("时间计数任务线程已启动");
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

                        // Removed first so later timer ticks no longer find and signal this
                        // worker.
                        ITTThreadWorker threadWorker = instance.RemoveObject<ITTThreadWorker>("TimeThreadWorker");
                        if (threadWorker == null)
                        {
                            break;
                        }

                        // Dispose joins the worker thread; doing it on a thread of its own returns
                        // control to the status caller at once.
                        Thread th = new Thread(() =>
                        {
                            threadWorker.Dispose();
                            threadWorker = null;
                        });
                        th.Name = "DisposeTimeThreadWorker";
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
