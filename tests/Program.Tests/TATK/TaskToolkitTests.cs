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
    /// <summary>
    /// A root window on its own GUI thread, handed to the toolkit through TAppManager with a
    /// language helper, as the program does; the toolkit keeps the GUI stack once read.
    /// </summary>
    public class GuiFixture : ITApp, IDisposable
    {
        private GUIStackImpl Stack = new GUIStackImpl();
        private LanguageHelperImpl Language = new LanguageHelperImpl();
        private Thread Gui;

        public GuiFixture()
        {
            var ready = new ManualResetEvent(false);
            Gui = new Thread(() =>
            {
                var root = new Form();
                root.CreateControl();
                Stack.RootGUI = root;
                ready.Set();
                Application.Run(root);
            });
            Gui.SetApartmentState(ApartmentState.STA);
            Gui.Start();
            ready.WaitOne();
            TAppManager.TApp = this;
        }

        public void Startup() { }
        public void Shutdown() { }
        public T GetService<T>(string name) { return (T)(name == "GUIStack" ? (object)Stack : Language); }

        public void Dispose()
        {
            TAppManager.TApp = null;
            Stack.RootGUI.BeginInvoke((MethodInvoker)(() => Application.ExitThread()));
            Gui.Join(5000);
        }
    }

    /// <summary>
    /// Runs apart from the other tests, since it hands TAppManager an application of its own.
    /// </summary>
    [Collection("Windows Forms")]
    public class TaskToolkitTests : IClassFixture<GuiFixture>
    {
        private class ProgressPage : ProgressTaskForm, ITTUI
        {
            public List<float> Reported = new List<float>();
            public override void OnProgress(float param)
            {
                base.OnProgress(param);
                Reported.Add(param);
            }
        }

        private class TimeoutPage : ProgressTaskForm, ITTUI
        {
            public int Timeouts;
            public override bool OnTimeout(object task)
            {
                Timeouts++;
                return true;
            }
        }

        [Fact]
        public void LongTaskReportsProgressToItsFormAndIsCancelledFromItsButton()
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
            // A second press of Cancel, once the task has ended, does nothing.
            task.Cancel();
            Thread.Sleep(500);
            Assert.InRange(page.Reported.Count, 5, 99);
            Assert.Equal(0.01f, page.Reported[0]);
        }

        [Fact]
        public void TimeoutReportsOnlyWithIsErrorAndBackWaitClosesTheFormFirst()
        {
            Func<bool, bool, Tuple<ITTInstance, TimeoutPage[], AutoResetEvent>> start = (isError, backWait) =>
            {
                ITTInstance task = TTFactory.CreateInstance();
                var page = new TimeoutPage[1];
                ITTUIWorker uiWorker = TTFactory.CreateUIWorker();
                uiWorker.OnCreateUI = () => page[0] = new TimeoutPage();
                task.AddObject(uiWorker);
                task.AddObject(new TTTimeoutCheckerImpl { Enable = true, IsError = isError, BackWait = backWait, Total = 2, FrontTotal = 1, BackTotal = 3 });
                ITTMainWorker mainWorker = TTFactory.CreateMainWorker();
                mainWorker.ARE = new AutoResetEvent(false);
                task.AddObject(mainWorker);
                task.Run();
                // The form is made on the GUI thread, maybe after Run returns.
                return Tuple.Create(task, page, mainWorker.ARE);
            };
            var error = start(true, false);
            var scan = start(false, true);

            Assert.True(error.Item3.WaitOne(5000));
            // The main worker is released by a trigger for every status, before the window's.
            for (int i = 0; i < 40 && error.Item2[0].Visible; i++) Thread.Sleep(50);
            Assert.Equal(1, error.Item2[0].Timeouts);
            // The scan's form goes after FrontTotal while the task itself runs to BackTotal.
            for (int i = 0; i < 40 && scan.Item2[0].Visible; i++) Thread.Sleep(50);
            Assert.False(scan.Item2[0].Visible);
            Assert.False(scan.Item3.WaitOne(0));
            Assert.True(scan.Item3.WaitOne(5000));
            Assert.Equal(0, scan.Item2[0].Timeouts);
        }
    }
}
