using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;
using Xunit;

namespace Program.Tests.TATK
{
    public class TaskToolkitTests
    {
        /// <summary>
        /// The application the program hands the toolkit: its GUI stack and language helper.
        /// </summary>
        private class GuiApp : ITApp
        {
            public GUIStackImpl Stack = new GUIStackImpl();
            public LanguageHelperImpl Language = new LanguageHelperImpl();
            public void Startup() { }
            public void Shutdown() { }
            public T GetService<T>(string name) { return (T)(name == "GUIStack" ? (object)Stack : Language); }
        }

        private class ProgressPage : ProgressTaskForm, ITTUI
        {
            public List<float> Reported = new List<float>();
            public override void OnProgress(float param)
            {
                base.OnProgress(param);
                Reported.Add(param);
            }
        }

        [Fact]
        public void LongTaskReportsProgressToItsFormAndIsCancelledFromItsButton()
        {
            var app = new GuiApp();
            var ready = new ManualResetEvent(false);
            var gui = new Thread(() =>
            {
                var root = new Form();
                root.CreateControl();
                app.Stack.RootGUI = root;
                ready.Set();
                Application.Run(root);
            });
            gui.SetApartmentState(ApartmentState.STA);
            gui.Start();
            ready.WaitOne();
            TAppManager.TApp = app;
            try
            {
                // Set up as the actuators do: a task with a window, a cancel worker and a main worker.
                ITTInstance task = TTFactory.CreateInstance();
                ProgressPage page = null;
                ITTUIWorker uiWorker = TTFactory.CreateUIWorker();
                uiWorker.OnCreateUI = () => page = new ProgressPage();
                task.AddObject(uiWorker);
                bool cancelled = false;
                task.AddObject(new TTCancelWorkerImpl { OnCancel = t => cancelled = true });
                ITTMainWorker mainWorker = TTFactory.CreateMainWorker();
                var are = new AutoResetEvent(false);
                mainWorker.ARE = are;
                task.AddObject(mainWorker);
                task.Run();

                object taskLock = TTLockHelper.GetTaskLock(task);
                Assert.NotNull(taskLock);
                new Thread(() =>
                {
                    for (int i = 1; i <= 100; i++)
                    {
                        lock (taskLock)
                        {
                            if (cancelled) return;
                            TTUIHelper.UpdateProgress(task, i / 100f);
                        }
                        Thread.Sleep(50);
                    }
                    lock (taskLock) { if (!cancelled) task.UpdateStatus("Succeed"); }
                }).Start();

                for (int i = 0; i < 100 && (page == null || page.Reported.Count < 5); i++) Thread.Sleep(50);
                Assert.True(page.Visible);
                var cancelButton = page.Controls["cancelBtn"];
                page.Invoke((MethodInvoker)(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cancelButton, new object[] { EventArgs.Empty })));

                Assert.True(are.WaitOne(5000), "the main worker was not released");
                Assert.True(cancelled);
                for (int i = 0; i < 100 && !page.IsDisposed && page.Visible; i++) Thread.Sleep(50);
                Assert.False(!page.IsDisposed && page.Visible, "the wait form stayed open");
                Assert.InRange(page.Reported.Count, 5, 99);
                Assert.Equal(0.01f, page.Reported[0]);
            }
            finally
            {
                TAppManager.TApp = null;
                app.Stack.RootGUI.BeginInvoke((MethodInvoker)(() => Application.ExitThread()));
                gui.Join(5000);
            }
        }
    }
}
