/*
 * A UIWorker for child tasks that never creates or shows a window of its own. TaskUI is set from
 * outside. Show only hands the task to that UI when it is an ITTReporter. Close and Dispose detach
 * the task and drop the UI reference.
 */
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.Windows.Forms;

namespace TorvoLin.Common.TATK
{
    public class TTSubUIWorkerImpl : ITTUIWorker
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private object __TaskUI = null;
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
            // OnCreateUI is fixed at null and assignments to it are ignored, so this worker cannot
            // build a UI.
            get { return null; }
            set { }
        }

        public void Show(object param)
        {
            // Without a UI set from outside, Show does nothing.
            if (__TaskUI == null)
            {
                return;
            }

            ITTReporter reporter = __TaskUI as ITTReporter;
            if (reporter != null)
            {
                reporter.Task = param;
            }
        }

        public void Close()
        {
            if (__TaskUI != null)
            {
                // The reporter's task is detached before the reference is dropped, so the UI no
                // longer points at the task.
                ITTReporter reporter = __TaskUI as ITTReporter;
                if (reporter != null)
                {
                    reporter.Task = null;
                }

                //清理数据
                //由于 Show 方法是被界面调用的，所以这里不需要调用界面去做相关的操作

                __TaskUI = null;
            }
        }

        public void Dispose()
        {
            this.Close();
        }
    }
}
