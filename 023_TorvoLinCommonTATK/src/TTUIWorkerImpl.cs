/*
 * Owns a task's window. Show builds the UI through OnCreateUI on the root GUI thread if none
 * exists yet. It then hands the task to the UI as an ITTReporter, lets it pre-render through
 * IAppUIRender and, if it is a Form, opens it modally over the form on top of the GUI stack. Close
 * reverses this: it detaches the task, lets the UI clean up through IAppUICloser, closes the form
 * on the GUI thread and drops the reference. Dispose also drops the factory.
 */
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.Windows.Forms;

namespace TorvoLin.Common.TATK
{
    public class TTUIWorkerImpl : ITTUIWorker
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private object __TaskUI = null;
        private Func<object> __OnCreateUI = null;

        public string Name
        { get { return "UIWorker"; } }
        public object TaskUI
        {
            get
            {
                return __TaskUI;
            }
            set
            {
                __TaskUI = value;
            }
        }

        public Func<object> OnCreateUI
        {
            get { return __OnCreateUI; }
            set { __OnCreateUI = value; }
        }

        public void Show(object param)
        {
            //1. 创建任务的 UI 实例
            if (__TaskUI == null)
            {
                // With no factory and no preset TaskUI, Show does nothing.
                if (__OnCreateUI == null)
                {
                    return;
                }

                // Invoke waits for creation to finish on the GUI thread, so __TaskUI is already
                // set at the null check below; a factory that throws or returns null makes Show
                // return there.
                TATKConfiguration.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate
                {
                    try
                    {
                        //创建界面实例
                        __TaskUI = __OnCreateUI();
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "创建任务执行界面时发生错误");
                    }
                }));
            }
            if (__TaskUI == null)
            {
                return;
            }

            ITTReporter reporter = __TaskUI as ITTReporter;
            if (reporter != null)
            { 
                reporter.Task = param;
            }

            //2. 预先初始化界面以呈现内容（调用IAppUIRender）
            IAppUIRender uiRender = __TaskUI as IAppUIRender;
            if (uiRender != null)
            {
                try
                {
                    // RenderUI is called directly on whichever thread called Show, not on the GUI
                    // thread.
                    uiRender.RenderUI();
                }
                catch (Exception e)
                {
                    Type t = __TaskUI.GetType();
                    string typeName = t.FullName;
                    log.Error(e, "渲染任务界面时发生错误: TaskUI: {0}", typeName);
                }
            }           

            Form form = __TaskUI as Form;
            // ShowDialog blocks until the form closes, so it is posted with BeginInvoke: Show
            // returns at once, and the dialog runs on the root GUI thread, owned by the current
            // top of the GUI stack.
            if (form != null)
            {
                //3. 显示任务的 UI 实例
                TATKConfiguration.GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate
                {
                    try
                    {
                        form.ShowDialog(TATKConfiguration.GUIStack.Peek());
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "显示任务执行界面时发生错误");
                    }
                }));

            }
        }

        public void Close()
        {
            if (__TaskUI == null)
            {
                return;
            }

            ITTReporter reporter = __TaskUI as ITTReporter;
            if (reporter != null)
            {
                reporter.Task = null;
            }

            // Cleanup runs synchronously on the calling thread before the form close is posted.
            IAppUICloser uiCloser = __TaskUI as IAppUICloser;
            if (uiCloser != null)
            {
                try
                {
                    //请理数据
                    uiCloser.CloseUI();
                }
                catch (Exception e)
                {
                    Type t = __TaskUI.GetType();
                    string typeName = t.FullName;
                    log.Error(e, "清理任务界面时发生错误: TaskUI: {0}", typeName);
                }
            }

            //4. 关闭任务的 UI 实例
            Form form = __TaskUI as Form;
            // Closing is posted asynchronously as well, so __TaskUI is cleared below before the
            // form has actually closed.
            if (form != null)
            {
                TATKConfiguration.GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate
                {
                    try
                    {
                        form.Close();
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "关闭任务执行界面时发生错误");
                    }
                }));
            }

            __TaskUI = null;
        }

        public void Dispose()
        {
            this.Close();
            // Dropping the factory means a later Show on this worker cannot build a new UI.
            __OnCreateUI = null;
        }
    }
}
