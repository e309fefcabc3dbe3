/*
 * Runs a DI510 channel list update as a framework task with a waiting dialog. A TTInstance gets a
 * UI worker, which builds an UpdateChannelListAyncTaskPage, and a main worker, and is then
 * started. Under the task's lock, the dialog becomes the GUI log target and the business request
 * is sent. The log target is then cleared and the task status is set to Stop.
 */
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Actuator.Impl
{
    [AppService(Name = "UpdateDI510ChannelListActuator", Type = typeof(IUpdateDI510ChannelListActuator))]
    public class UpdateDI510ChannelListActuatorImpl : IUpdateDI510ChannelListActuator
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUIProxy LoggerGUI;

        public void UpdateChannelList(JToken param)
        {
            log.Debug("修改DI510通道列表...");
            
            ITTInstance ttTaskInst = new TTInstanceImpl();

            // UI任务协调器
            ITTUIWorker ttTaskUIWorker = new TTUIWorkerImpl();
            ttTaskUIWorker.OnCreateUI = () => new UpdateChannelListAyncTaskPage();
            ttTaskInst.AddObject(ttTaskUIWorker);

            // 后台任务执行器
            ITTMainWorker ttTaskMainWorker = new TTMainWorkerImpl();
            ttTaskInst.AddObject(ttTaskMainWorker);

            ttTaskInst.Run();

            object taskLock = TTLockHelper.GetTaskLock(ttTaskInst);
            // Without a task lock, no request is sent: the task is shut down and the update does
            // nothing, with no error returned.
            if (taskLock == null)
            {
                ttTaskInst.Shutdown();
            }
            else
            {
                lock (taskLock)
                {
                    LoggerGUI.LoggerGUI = ttTaskUIWorker.TaskUI as TorvoLin.ILoggerGUI;

                    log.Debug("调用业务模块修改DI510通道列表");
                    // Failures are only logged, so the caller gets no sign of whether the update
                    // succeeded.
                    ServerClient.CreateRequest("/Business/Channel/DI510/UpdateChannelList", param)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功修改DI510通道列表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功修改DI510通道列表");
                    })
                    .Request();

                    LoggerGUI.LoggerGUI = null;
                    log.Debug("修改完成");
                    // This runs after both the success and the error path, so the status is Stop
                    // either way.
                    ttTaskInst.UpdateStatus("Stop");
                }
            }
        }
    }
}
