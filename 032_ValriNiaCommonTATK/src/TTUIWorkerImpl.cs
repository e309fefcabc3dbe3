/*
 * Manages a task's optional progress window and forwards task events to it. Show creates the UI on
 * the GUI thread through OnCreateUI when none was given, binds it to the task and shows it
 * modally. Close, UpdateTime, UpdateProgress, OnTimeout and OnError forward to the ITTUI interface
 * or the Form, marshalling onto the RootGUI of the GUIStack service. Time and progress updates are
 * posted without waiting, while the timeout and error calls block until the UI has handled them.
 * Dispose closes the UI and drops it along with the creation delegate.
 */
using System;
using System.Windows.Forms;
using NLog;
using TorvoLin;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 任务界面的工作实现。
    /// </summary>
    public class TTUIWorkerImpl : ITTUIWorker
    {
        //日志实例
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Unlike the other workers, this one is enabled by default. When disabled, Show does
        /// nothing, but the other methods still act on a TaskUI set from outside.
        /// </summary>
        private bool __Enable = true;
        /// <summary>
        /// May be an ITTUI, a Form or both; each branch below applies to whichever of these it is.
        /// </summary>
        private object __TaskUI = null;
        private Func<object> __OnCreateUI = null;

        #region ITTUIWorker 成员

        /// <summary>
        /// 设置任务执行界面是否显示。
        /// </summary>
        public bool Enable
        {
            get { return __Enable; }
            set { __Enable = value; }
        }

        /// <summary>
        /// 任务执行界面对象。
        /// </summary>
        public object TaskUI
        {
            get { return __TaskUI; }
            set { __TaskUI = value; }
        }

        /// <summary>
        /// 任务执行界面的回调方法。
        /// </summary>
        public Func<object> OnCreateUI
        {
            get { return __OnCreateUI; }
            set { __OnCreateUI = value; }
        }

        /// <summary>
        /// 显示任务执行界面。
        /// </summary>
        /// <param name="param">参数实例。</param>
        public void Show(object param)
        {
            if (__Enable)
            {
                //如果任务执行界面对象为空
                if (__TaskUI == null)
                {
                    //如果设置了任务界面创建的委托
                    if (__OnCreateUI != null)
                    {
                        // Invoke waits until the UI thread has created the UI, so __TaskUI is
                        // already set when the next check runs. A creation exception leaves it
                        // null, and nothing is shown.
                        TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            //调用任务执行界面创建委托方法
                            try
                            {
                                __TaskUI = __OnCreateUI();
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "创建任务执行界面时发生错误");
                            }
                        }));
                    }
                }

                //如果任务执行界面存在
                if (__TaskUI != null)
                {
                    //初始化任务执行界面
                    if (__TaskUI is ITTUI)
                    {
                        ITTUI ttUI = __TaskUI as ITTUI;
                        if (ttUI != null)
                        {
                            // The task is bound before RenderUI runs. Rendering happens on the
                            // calling thread, not through the GUI thread.
                            ttUI.Task = param;

                            //使用IAppUI接口统一初始化界面
                            try
                            {
                                ttUI.RenderUI();
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法初始化任务执行界面");
                            }
                        }
                    }
                    //如果任务对话框对象类型是窗口对象
                    if (__TaskUI is Form)
                    {
                        Form frmTask = __TaskUI as Form;
                        if (frmTask != null)
                        {
                            // BeginInvoke is used because ShowDialog blocks until the dialog
                            // closes. Show returns at once, while the dialog, owned by the top of
                            // the GUI stack, stays modal.
                            TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI.BeginInvoke(new MethodInvoker(() =>
                            {
                                //显示任务对话框
                                try
                                {
                                    frmTask.ShowDialog(TAppManager.TApp.GetService<IGUIStack>("GUIStack").Peek());
                                }
                                catch (Exception ex)
                                {
                                    log.Error(ex, "显示任务执行界面时发生错误");
                                }
                            }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 关闭任务执行界面。
        /// </summary>
        public void Close()
        {
            if (__TaskUI != null)
            {
                //关闭处理界面对象
                if (__TaskUI is ITTUI)
                {
                    ITTUI ttUI = __TaskUI as ITTUI;
                    if (ttUI != null)
                    {
                        //使用IAppUI接口统一清理界面资源
                        try
                        {
                            // CloseUI runs on the calling thread, before the form close is queued.
                            ttUI.CloseUI();
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法清理任务执行界面的资源");
                        }
                    }
                }

                //关闭界面对象
                if (__TaskUI is Form)
                {
                    Form frmTask = __TaskUI as Form;
                    if (frmTask != null)
                    {
                        // Queued on the GUI thread without waiting, so Close returns before the
                        // form is actually closed.
                        TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                frmTask.Close();
                                // Under Mono a page that another modal window (a message box, a form shown over it)
                                // has disabled ignores Close: close it again once that window is gone.
                                EventHandler retry = null;
                                // The retry handler removes itself once the form is disposed or
                                // hidden, so it does not outlive the form.
                                retry = (s, e) => { if (frmTask.IsDisposed || !frmTask.Visible) Application.Idle -= retry; else frmTask.Close(); };
                                Application.Idle += retry;
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "关闭任务执行界面时发生错误");
                            }
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// 更新任务执行界面已计时。
        /// </summary>
        /// <param name="param">计时。</param>
        public void UpdateTime(int param)
        {
            // A UI that is only a Form and not an ITTUI receives no time, progress, timeout or
            // error calls.
            ITTUI ui = __TaskUI as ITTUI;
            if (ui != null)
            {
                // Posted without waiting, so the once-per-second timer tick never blocks on the
                // GUI thread.
                TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI.BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        ui.OnTime(param);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "更新任务已执行时间时发生错误");
                    }
                }));
            }
        }

        /// <summary>
        /// 更新任务执行界面进度条。
        /// </summary>
        /// <param name="param">进度。</param>
        public void UpdateProgress(float param)
        {
            ITTUI ui = __TaskUI as ITTUI;
            if (ui != null)
            {
                // Posted without waiting, like the time update, so the reporting thread is not
                // held by the UI.
                TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI.BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        ui.OnProgress(param);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "更新任务进度时发生错误");
                    }
                }));
            }
        }

        /// <summary>
        /// 任务超时方法。
        /// </summary>
        /// <param name="param">参数实例。</param>
        public void OnTimeout(object param)
        {
            ITTUI ui = __TaskUI as ITTUI;
            if (ui != null)
            {
                // Invoke blocks the calling check thread until the UI's timeout handler returns,
                // so the task is disposed only after the UI has reacted.
                TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        ui.OnTimeout(param);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "执行任务超时方法时发生错误");
                    }
                }));
            }
        }

        /// <summary>
        /// 任务失败时执行的方法。
        /// </summary>
        /// <param name="param">不定参数，根据任务情况传入。</param>
        public void OnError(object param)
        {
            ITTUI ui = __TaskUI as ITTUI;
            if (ui != null)
            {
                // Also synchronous: the UI handles the error before the check worker reports the
                // failure and the task is disposed.
                TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI.Invoke(new MethodInvoker(() =>
                {
                    try
                    {
                        ui.OnError(param);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "执行任务错误方法时发生错误");
                    }
                }));
            }
        }

        #endregion

        #region IDisposable 成员

        /// <summary>
        /// 清理任务资源。
        /// </summary>
        public void Dispose()
        {
            //清理任务执行界面
            Close();
            //清理界面对象
            __TaskUI = null;
            //清理委托
            __OnCreateUI = null;
        }

        #endregion
    }
}
