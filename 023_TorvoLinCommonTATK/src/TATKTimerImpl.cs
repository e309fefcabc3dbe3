/*
 * A one-second System.Threading.Timer drives a task's worker threads. On each tick it sets the
 * AutoResetEvent of the task's "TimeThreadWorker" and "CheckThreadWorker", if they are registered,
 * so each worker can run one pass of its loop. TTTimerALLStatusTriggerImpl ties the timer to the
 * task's lifecycle. On "Startup" it creates, registers and starts a TTTimerImpl. It ignores
 * "Running" and empty statuses. For any other status it removes the timer and disposes it.
 */
using NLog;
using System;
using System.Threading;

namespace TorvoLin.Common.TATK
{
    /*
     * 任务定时器
     */
    public class TTTimerImpl : ITTTimer
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null until Run; Dispose disposes it and resets it to null, so a second Dispose does
        /// nothing.
        /// </summary>
        private Timer TaskTimer = null;
        private object __Task = null;

        public string Name
        {
            // The same string the trigger below uses to look up and remove the timer on the task.
            get { return "TaskTimer"; }
        }

        public void Run(object param)
        {
            // Run needs a task, because that object becomes the state handed to every timer
            // callback.
            if (param == null)
            {
                throw new ArgumentNullException("任务实例不允许为空");
            }

            // The task is passed as the timer state; the first tick fires after 1000 ms and then
            // every 1000 ms on a thread-pool thread.
            __Task = param;

            //启动定时器，用于给线程发送信号
            TaskTimer = new Timer(new TimerCallback(TaskTimerCallBack), __Task, 1000, 1000);            
        }
        public void Dispose()
        {
            //销毁定时器
            if (TaskTimer != null)
            {
                TaskTimer.Dispose();
                TaskTimer = null;
            }

            __Task = null;
        }

        //响应定时器回调并转发任务的 AutoResetEvent
        private void TaskTimerCallBack(object param)
        {
            // State that is not an ITTInstance turns every tick into a no-op.
            ITTInstance task = param as ITTInstance;
            if (task == null)
            {
                return;
            }

            ITTThreadWorker threadWorker = null;
            // Each worker is optional and a missing one is skipped; Set releases one WaitOne in
            // the worker loop, and ticks that arrive while a worker is still busy merge into a
            // single pending signal.
            task.TryGetObject("TimeThreadWorker", out threadWorker);
            if (threadWorker != null)
            {
                threadWorker.AutoResetEvent.Set();
            }
            ITTThreadWorker checkThreadWorker = null;
            task.TryGetObject("CheckThreadWorker", out checkThreadWorker);
            if (checkThreadWorker != null)
            {
                checkThreadWorker.AutoResetEvent.Set();
            }
        }
    }

    public class TTTimerALLStatusTriggerImpl : ITTStatusTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public string[] StatusArray
        {
            get
            {
                // No fixed status list; OnStatus reads the task's current status itself and
                // branches on it.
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

                        ITTTimer timer = null;
                        // One timer per task: if one is already registered, the duplicate startup
                        // is logged as an error and the existing timer keeps running.
                        instance.TryGetObject("TaskTimer", out timer);
                        if (timer == null)
                        {
                            timer = new TTTimerImpl();
                            // Registered before Run so that the ending branch below can later find
                            // it and dispose it.
                            instance.AddObject(timer);
                            timer.Run(task);
                        }
                        else
                        {
                            log.Error("任务定时器已启动");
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

                        // Any status other than Startup and Running removes the timer from the
                        // task and stops it; a task without a timer is left as it is.
                        ITTTimer checkWorker = instance.RemoveObject<ITTTimer>("TaskTimer");
                        if (checkWorker == null)
                        {
                            break;
                        }
                        checkWorker.Dispose();
                        checkWorker = null;
                    }
                    break;
            }
        }

        public void Dispose()
        {
        }
    }
}
