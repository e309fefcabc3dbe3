/*
 * Keeps a stack of open forms with a root form as fallback, and runs work on the GUI thread in two
 * ways. Delayed tasks start on their own thread and are passed to the root form with a synchronous
 * Invoke, either at once or after a one-shot timer. Queued tasks are stored under random keys and
 * run when something calls Exec. Exec drops each task that returns true or throws, and keeps the
 * others for the next call. Both paths take lockObj, so a delayed task never runs while Exec is
 * working through the queue, and RootGUI must be set before any delayed task fires.
 */
using Mimevan.Tools.Config.Local;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace ValriNia
{
    /// <summary>
    /// GUI线程堆栈实现
    /// </summary>
    public class GUIStackImpl : IGUIStack, IDisposable
    {
        /// <summary>
        /// Stored and returned only; nothing in this class reads it to check which thread is
        /// calling.
        /// </summary>
        private int __GUIThreadId;
        /// <summary>
        /// GUI线程ID
        /// </summary>
        public int GUIThreadId
        {
            get
            {
                return __GUIThreadId;
            }
            set
            {
                __GUIThreadId = value;
            }
        }

        /// <summary>
        /// Target of every Invoke in AddDelayTask and the fallback result of Peek; Dispose drops
        /// it.
        /// </summary>
        private Form __RootGUI;
        /// <summary>
        /// 根窗体
        /// </summary>
        public Form RootGUI
        {
            get
            {
                return __RootGUI;
            }
            set
            {
                __RootGUI = value;
            }
        }

        /// <summary>
        /// GUI线程堆栈
        /// </summary>
        private Stack<Form> __GUIStack = new Stack<Form>();

        /// <summary>
        /// GUI线程堆栈压栈
        /// </summary>
        /// <param name="param">GUI线程堆栈压栈参数</param>
        public void Push(Form param)
        {
            __GUIStack.Push(param);
        }

        /// <summary>
        /// 获取GUI线程堆栈栈顶
        /// </summary>
        /// <returns>Form</returns>
        public Form Peek()
        {
            // With nothing pushed, the root form counts as the top, so callers get an owner window
            // once RootGUI is set; before that the result is null.
            if (__GUIStack.Count > 0)
            {
                return __GUIStack.Peek();
            }
            return __RootGUI;
        }

        /// <summary>
        /// CUI线程堆栈弹栈
        /// </summary>
        public void Pop()
        {
            // Stack.Pop throws InvalidOperationException when nothing is pushed, so each Pop must
            // match an earlier Push; unlike Peek it never falls back to the root form.
            __GUIStack.Pop();
        }

        /// <summary>
        /// 添加延时任务
        /// </summary>
        /// <param name="action">延时任务</param>
        /// <param name="delay">毫秒</param>
        public void AddDelayTask(Action action, int delay)
        {
            // Each call starts a new foreground thread, so a pending delay keeps the process alive
            // until its task has run.
            new Thread(new ThreadStart(delegate ()
            {
                // A delay of zero or less skips the timer and passes the task to the GUI thread
                // right away.
                if (delay <= 0)
                {
                    // Invoke is synchronous; the task takes lockObj on the UI thread, as Exec
                    // does, so this thread holds no lock while it waits for the UI thread. RootGUI
                    // must be set before this runs.
                    RootGUI.Invoke(new MethodInvoker(delegate ()
                    {
                        lock (lockObj)
                        {
                            // Exceptions from the task are caught and written to debug output, so
                            // they neither reach Invoke's caller nor end this thread early.
                            try
                            {
                                action();
                            }
                            catch (Exception ex)
                            {
                                Debug.WriteLine($"错误：延时任务执行错误：{ex.Message}");
                                Debug.WriteLine(ex.StackTrace);
                            }
                        }
                    }));
                }
                else
                {
                    // The event lets this thread wait for the timer callback; with period Infinite
                    // the timer fires once, after delay milliseconds, on a thread-pool thread.
                    AutoResetEvent autoEvent = new AutoResetEvent(false);
                    System.Threading.Timer tmr = new System.Threading.Timer(delegate (Object stateInfo)
                    {
                        AutoResetEvent autoEvent2 = (AutoResetEvent)stateInfo;
                        RootGUI.Invoke(new MethodInvoker(delegate ()
                        {
                            lock (lockObj)
                            {
                                try
                                {
                                    action();
                                }
                                catch (Exception ex)
                                {
                                    Debug.WriteLine($"错误：延时任务执行错误：{ex.Message}");
                                    Debug.WriteLine(ex.StackTrace);
                                }
                            }
                        }));
                        // Set only after Invoke returns, that is after the task has finished on
                        // the GUI thread, so the timer is disposed only once its single callback
                        // is done.
                        autoEvent2.Set();
                    }, autoEvent, delay, System.Threading.Timeout.Infinite);
                    autoEvent.WaitOne();
                    tmr.Dispose();
                }
            })).Start();
        }

        //  GUI任务队列
        private Dictionary<string, Func<bool>> TaskList = new Dictionary<string, Func<bool>>();
        /// <summary>
        /// Guards TaskList, and delayed tasks take it as well, so they never overlap a running
        /// Exec.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// 添加GUI任务到队列
        /// </summary>
        /// <param name="param">GUI任务参数</param>
        public void AddTask(Func<bool> param)
        {
            lock (lockObj)
            {
                // A fresh GUID key means the same delegate can be queued twice and then runs once
                // per entry; the key is never handed out, so a queued task leaves only by
                // returning true or throwing.
                string taskKey = Guid.NewGuid().ToString();
                TaskList.Add(taskKey, param);
            }
        }

        /// <summary>
        /// 执行GUI队列中的任务
        /// </summary>
        public void Exec()
        {
            // The whole pass runs under the lock, so AddTask from another thread waits until every
            // task has run; Exec does no marshalling and runs tasks on whichever thread calls it.
            lock (lockObj)
            {
                List<string> removedKeyList = new List<string>();
                // The keys are copied, so a task may queue another task (it runs on the next Exec).
                foreach (string taskKey in new List<string>(TaskList.Keys))
                {
                    Func<bool> task = TaskList[taskKey];
                    // Starts as true so a task that throws is dropped just like one that returns
                    // true. Example: tasks returning true, returning false and throwing leave only
                    // the second queued for the next Exec.
                    bool isErased = true;
                    try
                    {
                        isErased = task();
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine($"错误：GUI线程任务执行失败：");
                        Debug.WriteLine(ex.Message);
                        Debug.WriteLine(ex.StackTrace);
                    }
                    if (isErased)
                    {
                        removedKeyList.Add(taskKey);
                    }
                }
                foreach (string key in removedKeyList)
                {
                    TaskList.Remove(key);
                }
            }
        }

        #region IDispose接口实现

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Clears and drops the queue, the stack and the root reference; delayed-task threads
            // already started are not stopped.
            if (TaskList != null)
            {
                if (TaskList.Count > 0)
                {
                    TaskList.Clear();
                }
                TaskList = null;
            }
            if (__GUIStack != null)
            {
                if (__GUIStack.Count > 0)
                {
                    __GUIStack.Clear();
                }
                __GUIStack = null;
            }
            if (__RootGUI != null)
            {
                __RootGUI = null;
            }
        }

        #endregion
    }
}
