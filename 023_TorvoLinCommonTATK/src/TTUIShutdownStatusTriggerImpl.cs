/*
 * Status trigger for Shutdown only: it removes the task's UI, asks the UI through
 * ITTShutdownReporter whether to close, and closes it through TTUIHelper.CloseUI when the answer
 * is true or the UI lacks that interface.
 */
using System;
using System.Windows.Forms;

using NLog;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务的界面关闭的实现
    /// 如果UITask有接口实现<see cref="ITTShutdownReporter"/>，调用方法<see cref="ITTShutdownReporter.OnShutdown(Object)"/>
    /// </summary>
    public class TTUIShutdownStatusTriggerImpl : ITTStatusTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public String[] StatusArray
        {
            get
            {
                return new string[] { TaskStatusEnum.Shutdown };
            }
        }

        public void OnStatus(Object task)
        {
            Object taskUI = TTUIHelper.RemoveTaskUI(task);
            if (taskUI == null)
            {
                return;
            }

            bool close = true;
            ITTShutdownReporter reporter = taskUI as ITTShutdownReporter;
            if (reporter != null)
            {
                // Invoke rather than BeginInvoke: this thread waits for OnShutdown's answer before
                // deciding whether to close.
                TATKConfiguration.GUIStack.RootGUI.Invoke(
                    new MethodInvoker(() =>
                    {
                        close = reporter.OnShutdown(task);
                    })
                );
            }

            if (close)
            {
                TTUIHelper.CloseUI(taskUI);
            }
        }

        public void Dispose()
        {
        }
    }
}
