/*
 * Runs actions on the UI thread of the GUIStack's root control. AddTask appends to a shared list
 * and signals a worker thread, which Startup creates. The worker wakes on the AutoResetEvent,
 * posts every queued action with BeginInvoke and empties the list. RunTask and DelayTask skip the
 * queue: each starts a short-lived thread that posts one action, after a sleep for DelayTask.
 * lockObj guards the list and serializes posting, and Dispose sets it to null so later one-off
 * threads return without posting.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace TorvoLin
{
     /// <summary>
     /// 界面任务
     /// </summary>
     [AppConfig(Name = "GUITask", Type = typeof(IGUITask))]
     public class GUITaskImpl : IGUITask, IDisposable
     {
          private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

          /// <summary>
          /// Guards __TaskList and serializes the BeginInvoke calls made by the worker and the
          /// one-off threads; the one-off threads check it for null before locking.
          /// </summary>
          private object lockObj = new object();

          /// <summary>
          /// 界面栈
          /// </summary>
          [AppResource("GUIStack")]
          public IGUIStack GUIStack;

          /// <summary>
          /// 任务线程对象
          /// </summary>
          private Thread __Thread;

          /// <summary>
          /// 任务事件对象
          /// </summary>
          private System.Threading.AutoResetEvent __AutoResetEvent;

          /// <summary>
          /// 任务队列
          /// </summary>
          private List<Action> __TaskList = new List<Action>();

          /// <summary>
          /// 当前是否正在运行任务
          /// </summary>
          private Boolean __IsRunning = false;

          /// <summary>
          /// 添加任务
          /// </summary>
          /// <param name="param">需要添加的任务</param>
          public void AddTask(Action param)
          {
               if (param == null) return;

               if (__TaskList == null) return;

               /* 添加任务 */
               lock (lockObj)
               {
                    __TaskList.Add(param);
               }

               /* 激活线程 */
               if (__AutoResetEvent == null) return;
               // Set is called outside the lock; the event holds one signal, so several AddTask
               // calls made before the worker wakes are handled in one pass over the list.
               __AutoResetEvent.Set();
          }

          /// <summary>
          /// 执行任务
          /// </summary>
          /// <param name="param">需要执行的任务</param>
          public void RunTask(Action param)
          {
               if (param == null) return;

               new Thread(() =>
               {
                    // The field is read once, so the null check and the lock use the same
                    // reference even if Dispose clears lockObj in the meantime.
                    object sync = lockObj;
                    if (sync == null) return;
                    lock (sync)
                    {
                         GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                         {
                              try
                              {
                                   param.Invoke();
                              }
                              catch (Exception ex)
                              {
                                   log.Error(ex, "执行界面任务时发生错误");
                              }
                         }));
                    }
               }).Start();
          }

          /// <summary>
          /// 延时任务
          /// </summary>
          /// <param name="param">需要执行的任务</param>
          /// <param name="delay">延时时间</param>
          public void DelayTask(Action param, int delay)
          {
               if (param == null) return;

               /* 任务无延时时, 直接执行任务 */
               if (delay <= 0)
               {
                    RunTask(param);
                    return;
               }

               new Thread(() =>
               {
                    // delay is in milliseconds, as Thread.Sleep takes it; for example 500 posts
                    // the action about half a second later, or later still if the UI thread is
                    // busy.
                    Thread.Sleep(delay);

                    object sync = lockObj;
                    if (sync == null) return;
                    lock (sync)
                    {
                         GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                         {
                              try
                              {
                                   param.Invoke();
                              }
                              catch (Exception ex)
                              {
                                   log.Error(ex, "延时任务执行错误");
                              }
                         }));
                    }
               }).Start();
          }


          /// <summary>
          /// 启动对象
          /// </summary>
          public void Startup()
          {
               /* 关闭对象 */
               Shutdown();

               /* 初始化事件对象 */
               __AutoResetEvent = new System.Threading.AutoResetEvent(true);

               /* 启动线程 */
               __Thread = new Thread(this.Run);
               // The event starts signaled, so the first WaitOne in Run returns at once and tasks
               // queued before Startup get posted. Startup calls Shutdown first, so a second
               // Startup replaces the old worker instead of adding one.
               __Thread.Name = "GUITaskThread";
               /* 设置运行标记 */
               __IsRunning = true;
               __Thread.Start();
          }

          /// <summary>
          /// 关闭对象
          /// </summary>
          public void Shutdown()
          {
               // This returns when Startup never ran or Shutdown already did. Otherwise it clears
               // __IsRunning, signals so a waiting worker wakes, and joins it. The woken worker
               // still posts whatever is queued before the loop condition ends it.
               if (__Thread == null) return;

               if (__AutoResetEvent == null) return;

               /* 线程正在运行时 */
               if (__Thread.IsAlive)
               {
                    /* 关闭线程 */
                    __IsRunning = false;

                    /* 激活线程 */
                    __AutoResetEvent.Set();

                    /* 等待线程关闭 */
                    __Thread.Join();
               }

               /* 销毁线程对象 */
               __Thread = null;

               /* 销毁事件对象 */
               __AutoResetEvent.Dispose();
               __AutoResetEvent = null;
          }

          public void Dispose()
          {
               // Shutdown runs first so the worker has stopped before the list and the lock are
               // set to null.
               Shutdown();

               if (__TaskList != null)
               {
                    if (__TaskList.Count > 0)
                    {
                         __TaskList.Clear();
                    }

                    __TaskList = null;
                    lockObj = null;
               }
          }

          /// <summary>
          /// 运行
          /// </summary>
          private void Run()
          {
               while (__IsRunning)
               {
                    /* 挂起线程 */
                    __AutoResetEvent.WaitOne();

                    if (__TaskList == null) return;

                    /* 执行任务 */
                    lock (lockObj)
                    {
                         // This continue goes back to the while check, which ends the loop once
                         // Shutdown has cleared __IsRunning.
                         if (__TaskList.Count < 1) continue;

                         foreach (Action action in __TaskList)
                         {
                              if (action == null) continue;

                              // BeginInvoke only queues the delegate, so the Clear below does not
                              // cancel it. Each delegate has its own try, so one failing action
                              // does not stop the others, and each foreach iteration captures its
                              // own action.
                              GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                              {
                                   try
                                   {
                                        action.Invoke();
                                   }
                                   catch (Exception ex)
                                   {
                                        log.Error(ex, "执行界面任务时发生错误");
                                   }
                              }));

                         }/* for 任务队列 结束 */

                         /* 清空任务队列 */
                         __TaskList.Clear();

                    }/* lock 锁任务队列 结束 */

               }/* while 线程循环 结束 */
          }
     }
}
