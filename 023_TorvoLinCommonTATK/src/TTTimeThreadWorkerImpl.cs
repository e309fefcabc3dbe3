/*
 * Counts elapsed seconds for a task on a dedicated thread. Each time the AutoResetEvent is set,
 * which the task timer does once a second, the loop increments __TimeCount. If the task's UIWorker
 * holds a UI that implements ITTTimeReporter, the new count is posted to it on the root GUI
 * thread. The loop ends once the task reference is null. Dispose arranges this by clearing the
 * reference under lockObj, setting the event and joining the thread.
 */
using NLog;
using System;
using System.Threading;
using System.Windows.Forms;

namespace TorvoLin.Common.TATK
{
    /*
     * 计时线程
     */
    public class TTTimeThreadWorkerImpl : ITTThreadWorker
	{
        private static Logger log = LogManager.GetCurrentClassLogger();

        private object lockObj = new object();

		private object __Task = null;
        private Thread __Thread = null;
		/// <summary>
		/// Counts passes, not wall-clock time: a tick skipped because lockObj is busy, or ticks
		/// merged while the thread was busy, add nothing.
		/// </summary>
		private int __TimeCount = 0;		//秒数
		private bool __Running = false;						//线程运行状态标识
		private AutoResetEvent __AutoResetEvent = new AutoResetEvent(false);		//自动事件，用于和timer传递消息
        public string Name
        {
            get { return "TimeThreadWorker"; }
        }

        public AutoResetEvent AutoResetEvent
        {
            get { return __AutoResetEvent; }
        }

        private TTTimeThreadWorkerImpl ()
		{ 
		}
		
		/// <summary>
		/// Same naming scheme as the check worker: a Debugger TaskName "Import" gives the thread
		/// name "Import_TATKTimeThreadWorker".
		/// </summary>
		public TTTimeThreadWorkerImpl (object param)
		{
            if (param == null)
            {
                throw new ArgumentNullException("当前正在执行的任务实例不允许为空");
            }

            __Task = param;

            __Thread = new Thread(new ThreadStart(ThreadHandler));
            string taskName = "TATKTimeThreadWorker";
            ITTInstance task = param as ITTInstance;
            if (task != null)
            {
                ITTDebugger taskDebug = null;
                task.TryGetObject("Debugger", out taskDebug);
                if (taskDebug != null)
                {
                    string _taskName = taskDebug.TaskName;
                    if (!String.IsNullOrEmpty(_taskName))
                    {
                        taskName = _taskName + "_TATKTimeThreadWorker";
                    }
                }
            }
            __Thread.Name = taskName;
            __Thread.Start();
		}
		
		private void ThreadHandler ()
		{
			__Running = true;
			
			while(__Running)
			{
				__AutoResetEvent.WaitOne();
				
				// TryEnter, so a pass that collides with Dispose is skipped rather than blocked.
				if(Monitor.TryEnter(lockObj))
                {
                    try
                    {
                        // checked makes overflow throw instead of wrapping to a negative value:
                        // once the count reaches 2147483647, the next tick logs and restarts it at
                        // 0.
                        __TimeCount = checked(__TimeCount + 1);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "任务执行时间过长，请和开发者联系");
                        __TimeCount = 0;
                    }

                    try
                    {
                    //任务的执行实例
                    ITTInstance task = __Task as ITTInstance;
                    // A null task, set by Dispose, ends the loop after this pass.
                    if (task == null)
                    {
                        __Running = false;
                    }
                    else
                    {
                        //任务的界面实例
                        ITTUIWorker uiWorker = null;
                        task.TryGetObject("UIWorker", out uiWorker);
                        if (uiWorker != null)
                        {
                            object taskUI = uiWorker.TaskUI;
                            if (taskUI != null)
                            {
                                ITTTimeReporter timeReporter = taskUI as ITTTimeReporter;
                                if (timeReporter != null)
                                {
                                    // BeginInvoke does not wait, so this thread is never held up
                                    // by the GUI; the delegate reads __TimeCount when it runs, so
                                    // it may show a later value than this pass produced.
                                    TATKConfiguration.GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate
                                    {
                                        try
                                        {
                                            //通知任务界面显示当前任务执行的时间
                                            timeReporter.OnTime(__TimeCount);
                                        }
                                        catch (Exception e)
                                        {
                                            Type t = taskUI.GetType();
                                            string typeName = t.FullName;
                                            log.Error(e, "报告任务执行时间时发生错误: TimeReporter: {0}", typeName);
                                        }
                                    }));
                                }
                            }
                        }
                    }
                    
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "报告任务执行时间时发生错误");
                    }
                    finally
                    {
                        // The finally block releases lockObj even when reporting throws, so
                        // Dispose can always take the lock.
                        Monitor.Exit(lockObj);
                    }
				}
			}
		}
		
		public void Dispose ()
		{
            if (__Thread != null)
            {
                // Clearing the task under lockObj waits for any pass in progress; Set wakes
                // WaitOne so the loop sees __Running false, and Join waits for it to exit before
                // the event is disposed.
                lock (lockObj)
                {
                    __Running = false;
                    __Task = null;
                }
                __AutoResetEvent.Set();
                __Thread.Join();
                __Thread = null;

                __AutoResetEvent.Dispose();
                __AutoResetEvent = null;

                lockObj = null;
            }
		}
	}
}
