/*
 * Status triggers that drive a task's user interface through its lifecycle. On "Startup" the
 * task's "UIWorker" is asked to show its UI. On "Succeed", "Failed", "Timeout" or "Error" the UI
 * object is fetched through TTUIHelper.RemoveTaskUI, and the matching reporter interface on it, if
 * any, is called and waited for on the root GUI thread. The UI is then closed unless that reporter
 * returned false. On "Dispose", "Cancel" or "Stop" the UIWorker itself is removed from the task
 * and disposed. Each trigger declares the statuses it handles through StatusArray.
 */
using NLog;
using System;
using System.Windows.Forms;

namespace TorvoLin.Common.TATK
{
    public class TTUIDisposeStatusTriggerImpl : ITTStatusTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        public string[] StatusArray
        {
            get
            {
                // Statuses that end the task's UI for good, as opposed to the result statuses
                // handled by the reporter triggers below.
                return new string[] { "Dispose", "Cancel", "Stop" };
            }
        }

        public void OnStatus(object task)
        {
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return;
            }

            // Removing the worker from the task before disposing it means a later look-up under
            // "UIWorker" on this task finds nothing.
            ITTUIWorker uiWorker = instance.RemoveObject<ITTUIWorker>("UIWorker");
            if (uiWorker == null)
            {
                return;
            }
            uiWorker.Dispose();
            uiWorker = null;
        }

        public void Dispose()
        {
        }
    }

    public class TTUISucceedStatusTriggerImpl : ITTStatusTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        public string[] StatusArray
        {
            get
            {
                return new string[] { "Succeed" };
            }
        }

        public void OnStatus(object task)
        {
            {
                // A task with no UI makes RemoveTaskUI return null, and the handler stops here.
                object taskUI = TTUIHelper.RemoveTaskUI(task);
                if (taskUI == null)
                {
                    return;
                }

                // The UI is closed by default. Only a reporter that returns false keeps it open,
                // and a reporter that throws leaves close at true because the assignment never
                // completes.
                bool close = true;

                ITTSucceedReporter reporter = taskUI as ITTSucceedReporter;
                if (reporter != null)
                {
                    // Invoke blocks this thread until the delegate has run on the root GUI thread,
                    // so close already holds the reporter's answer when it is tested below.
                    TATKConfiguration.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate
                    {
                        try
                        {
                            close = reporter.OnSucceed(task);
                        }
                        catch (Exception e)
                        {
                            // The reporter's full type name goes into the log so the failing UI
                            // class can be found; the exception is not passed on to whoever raised
                            // the status.
                            Type t = reporter.GetType();
                            string typeName = t.FullName;
                            log.Error(e, "报告任务成功时发生错误: SucceedReporter: {0}", typeName);
                        }
                    }));
                }

                if (close)
                {
                    TTUIHelper.CloseUI(taskUI);
                }
            }
        }

        public void Dispose()
        {
        }
    }

    public class TTUIFailedStatusTriggerImpl : ITTStatusTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        public string[] StatusArray
        {
            get
            {
                return new string[] { "Failed" };
            }
        }

        public void OnStatus(object task)
        {
            {
                object taskUI = TTUIHelper.RemoveTaskUI(task);
                if (taskUI == null)
                {
                    return;
                }

                // Same flow as the Succeed trigger: the UI is closed unless OnFailed returns
                // false.
                bool close = true;

                ITTFailedReporter reporter = taskUI as ITTFailedReporter;
                if (reporter != null)
                {
                    TATKConfiguration.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate
                    {
                        try
                        {
                            // Runs on the GUI thread; OnFailed's return value decides whether
                            // CloseUI is called below.
                            close = reporter.OnFailed(task);
                        }
                        catch (Exception e)
                        {
                            Type t = reporter.GetType();
                            string typeName = t.FullName;
                            log.Error(e, "报告任务失败时发生错误: FailedReporter: {0}", typeName);
                        }
                    }));
                }

                if (close)
                {
                    TTUIHelper.CloseUI(taskUI);
                }
            }
        }

        public void Dispose()
        {
        }
    }

    public class TTUITimeoutStatusTriggerImpl : ITTStatusTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        public string[] StatusArray
        {
            get
            {
                return new string[] { "Timeout" }; 
            }
        }

        public void OnStatus(object task)
        {
            {
                object taskUI = TTUIHelper.RemoveTaskUI(task);
                if (taskUI == null)
                {
                    return;
                }

                // Same flow again: the UI is closed unless OnTimeout returns false or the UI has
                // no timeout reporter and so keeps the default.
                bool close = true;

                ITTTimeoutReporter reporter = taskUI as ITTTimeoutReporter;
                if (reporter != null)
                {
                    TATKConfiguration.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate
                    {
                        try
                        {
                            close = reporter.OnTimeout(task);
                        }
                        catch (Exception e)
                        {
                            Type t = reporter.GetType();
                            string typeName = t.FullName;
                            log.Error(e, "报告任务超时时发生错误: TimeoutReporter: {0}", typeName);
                        }
                    }));
                }

                if (close)
                {
                    TTUIHelper.CloseUI(taskUI);
                }
            }
        }

        public void Dispose()
        {
        }
    }

    public class TTUIStartupStatusTriggerImpl : ITTStatusTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        public string[] StatusArray
        {
            get
            {
                // Only the startup status shows the UI; the result statuses are handled by the
                // triggers above and below.
                return new string[] { "Startup" }; 
            }
        }

        public void OnStatus(object task)
        {
            //启动任务的界面实例
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return;
            }

            ITTUIWorker uiWorker = null;
            // The worker is only looked up, not removed, so it stays on the task for the
            // Dispose/Cancel/Stop trigger to dispose later; a task without a UIWorker shows
            // nothing.
            instance.TryGetObject("UIWorker", out uiWorker);
            if (uiWorker == null)
            {
                return;
            }
            uiWorker.Show(task);
        }

        public void Dispose()
        {
        }
    }

    public class TTUIErrorStatusTriggerImpl : ITTStatusTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        public string[] StatusArray
        {
            get
            {
                return new string[] { "Error" }; 
            }
        }

        public void OnStatus(object task)
        {
            {
                object taskUI = TTUIHelper.RemoveTaskUI(task);                
                if (taskUI == null)
                {
                    return;
                }

                // Same flow as the other result triggers: the UI is closed unless OnError returns
                // false.
                bool close = true;

                ITTErrorReporter reporter = taskUI as ITTErrorReporter;
                if (reporter != null)
                {
                    TATKConfiguration.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate
                    {
                        try
                        {
                            close = reporter.OnError(task);
                        }
                        catch (Exception e)
                        {
                            Type t = reporter.GetType();
                            string typeName = t.FullName;
                            log.Error(e, "报告任务出现错误时发生错误: ErrorReporter: {0}", typeName);
                        }
                    }));
                }

                if (close)
                {
                    TTUIHelper.CloseUI(taskUI);
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
