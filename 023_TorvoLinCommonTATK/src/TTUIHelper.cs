/*
 * Helpers that reach a task's UI through the ITTUIWorker stored on the ITTInstance under the
 * "UIWorker" key. GetTaskUI reads it, RemoveTaskUI detaches it from the task, CloseUI tears a UI
 * down, and UpdateCanCancel and UpdateProgress forward state to it. The task-based methods return
 * quietly (null, default or nothing) when the argument is not an ITTInstance, no worker is stored
 * or the worker has no UI. Form.Close and progress updates are posted to the root GUI thread with
 * BeginInvoke, and failures there are logged rather than thrown.
 */
using System;
using System.Windows.Forms;

using NLog;

using Mimevan.Tools.UI.Local;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务的UI相关的辅助方法
    /// 请注意所有这些方法都只能在任务的生命周期内设置有效，只在任务创建和关闭两个时间中有效
    /// 只有每个处理或者回调中，如：<see cref="TTHandlerHelper.UpdateProgress(object, float)"/>、
    /// <see cref="ITTHandler.OnProgress(object, float)"/>和<see cref="ITTReporter.OnProgress(float)"/>等方法中可以有效
    /// </summary>
    public static class TTUIHelper
    {
        private static Logger log= LogManager.GetCurrentClassLogger();


        /// <summary>
        /// 获得该任务的界面对象，默认是<see cref="System.Windows.Forms.Form"/>
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static Object GetTaskUI(Object param)
        {
            Object taskUI = null;
            ITTInstance ins = param as ITTInstance;
            if (ins == null)
            {
                return taskUI;
            }

            ITTUIWorker worker = null;
            // TryGetObject's result is ignored; a missing entry is detected by worker staying
            // null.
            ins.TryGetObject<ITTUIWorker>("UIWorker", out worker);
            if (worker != null)
            {
                taskUI = worker.TaskUI;
            }

            return taskUI;
        }

        /// <summary>
        /// 获得该任务的界面对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="param"></param>
        /// <returns></returns>
        public static T GetTaskUI<T>(Object param)
        {
            T taskUI = default(T);
            ITTInstance ins = param as ITTInstance;
            if (ins == null)
            {
                return taskUI;
            }

            ITTUIWorker worker = null;
            ins.TryGetObject<ITTUIWorker>("UIWorker", out worker);
            if (worker == null)
            {
                return taskUI;
            }

            Object obj = worker.TaskUI;
            if (obj == null)
            {
                return taskUI;
            }

            try
            {
                // A failed cast is logged with both type names and the method returns default(T),
                // so callers see the same result as when no UI exists.
                taskUI = (T)obj;
            }
            catch (Exception e)
            {
                Type t1 = obj.GetType();
                String name1= t1.FullName;
                Type t2 = typeof(T);
                String name2 = t2.FullName;

                log.Error(e,"强制类型转化失败: {0} => {1}",name1,name2);
            }

            return taskUI;
        }

        /// <summary>
        /// 移除任务界面对象
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static Object RemoveTaskUI(Object param)
        {
            Object taskUI = null;
            ITTInstance ins = param as ITTInstance;
            if (ins == null)
            {
                return taskUI;
            }

            // Takes the worker off the task, so later GetTaskUI or Update calls for this task find
            // nothing.
            ITTUIWorker worker = ins.RemoveObject<ITTUIWorker>("UIWorker");
            if (worker != null)
            {
                taskUI = worker.TaskUI;
                // TaskUI is cleared before Dispose so the worker no longer refers to the UI when
                // disposed, and the UI is handed back to the caller.
                worker.TaskUI = null;
                worker.Dispose();
            }

            return taskUI;
        }

        /// <summary>
        /// 关闭任务界面
        /// </summary>
        /// <param name="taskUI"></param>
        public static void CloseUI(Object taskUI)
        {
            if (taskUI == null)
            {
                return;
            }

            ITTReporter reporter = taskUI as ITTReporter;
            if (reporter != null)
            {
                // Unlinks the task from the UI first, so the UI no longer refers to the task while
                // it is being closed.
                reporter.Task = null;
            }

            IAppUICloser closer = taskUI as IAppUICloser;
            if (closer != null)
            {
                try
                {
                    // Runs on the calling thread; an exception is logged so the Form close below
                    // still happens.
                    closer.CloseUI();
                }
                catch (Exception e)
                {
                    Type t = taskUI.GetType();
                    String tName = t.FullName;
                    log.Error(e, "清理任务界面时发生错误: TaskUI: {0}", tName);
                }
            }

            Form form = taskUI as Form;
            if (form == null)
            {
                return;
            }

            // Close is posted to the root GUI thread and runs later, after this method has
            // returned.
            TATKConfiguration.GUIStack.RootGUI.BeginInvoke(
                new MethodInvoker(() =>
                {
                    try
                    {
                        form.Close();
                    }
                    catch (Exception e)
                    {
                        Type t = taskUI.GetType();
                        String tName = t.FullName;
                        log.Error(e, "关闭任务界面时发生错误: TaskUI: {0}", tName);
                    }
                }
                )
            );
        }

        /// <summary>
        /// 更新该任务的是否可以取消的标志
        /// </summary>
        /// <param name="task"></param>
        /// <param name="canCancel"></param>
        public static void UpdateCanCancel(Object task, Boolean canCancel)
        {
            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                return;
            }

            ITTUIWorker worker = null;
            taskInstance.TryGetObject<ITTUIWorker>("UIWorker", out worker);
            if (worker == null)
            {
                return;
            }

            Object taskUI = worker.TaskUI;
            if (taskUI == null)
            {
                return;
            }

            ITTCancelReporter reporter = taskUI as ITTCancelReporter;
            if (reporter == null)
            {
                return;
            }

            // Set directly on the calling thread; ProgressTaskForm's CanCancel setter posts the
            // change itself.
            reporter.CanCancel = canCancel;
        }

        /// <summary>
        /// 更新该任务进度
        /// </summary>
        /// <param name="task"></param>
        /// <param name="progress"></param>
        public static void UpdateProgress(Object task, float progress)
        {
            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                return;
            }

            ITTUIWorker worker = null;
            taskInstance.TryGetObject<ITTUIWorker>("UIWorker", out worker);
            if (worker == null)
            {
                return;
            }

            Object taskUI = worker.TaskUI;
            if (taskUI == null)
            {
                return;
            }

            ITTProgressReporter reporter = taskUI as ITTProgressReporter;
            if (reporter == null)
            {
                return;
            }

            // OnProgress is posted because ProgressTaskForm.OnProgress touches its ProgressBar
            // directly; the progress value is captured as of this call.
            TATKConfiguration.GUIStack.RootGUI.BeginInvoke(
                new MethodInvoker(() =>
                {
                    try
                    {
                        reporter.OnProgress(progress);
                    }
                    catch (Exception e)
                    {
                        Type t = taskUI.GetType();
                        String tName = t.FullName;
                        log.Error(e, "更新任务进度时发生错误: TaskUI: {0}", tName);
                    }
                }
                )
            );
        }


    }
}
