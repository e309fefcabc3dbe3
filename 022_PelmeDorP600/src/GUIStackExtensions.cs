using System;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P600
{
    /// <summary>
    /// 延时任务: the add-in's GUI stack (TorvoLin.IGUIStack) has no AddDelayTask, which the explorer and the
    /// decompiler call; it runs the action on the GUI thread after the delay in milliseconds.
    /// </summary>
    public static class GUIStackExtensions
    {
        public static void AddDelayTask(this IGUIStack stack, Action action, int delay)
        {
            new Thread(() =>
            {
                Thread.Sleep(Math.Max(delay, 0));
                stack.RootGUI?.BeginInvoke(new MethodInvoker(action));
            }) { IsBackground = true }.Start();
        }
    }
}
