/*
 * Updates the channel list by sending the JArray to the business endpoint while a progress task
 * with a waiting page runs. It follows the same sequence as the group actuators: build the task
 * from UI and main workers, run it, take its lock, point the shared logger proxy at the task's
 * logger UI, send the request, clear the proxy and mark the task stopped.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P600.Actuator.Impl
{
    [AppService(Name = "TransportChannelBActuator", Type = typeof(ITransportChannelBActuator))]
    public class TransportChannelBActuatorImpl : ITransportChannelBActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        private static ILogger log = LogManager.GetCurrentClassLogger();

        public void UpdateChannelList(JArray param)
        {
            log.Debug("修改通道列表...");

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker uiWorker = new TTUIWorkerImpl()
            {
                OnCreateUI = () => new ChannelListUpdateTaskPage()
            };
            taskInstance.AddObject(uiWorker);

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(mainWorker);

            taskInstance.Run();

            // Without a lock the task is only shut down and the array is never sent.
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    var logUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);
                    LoggerGUI.LoggerGUI = logUI;

                    log.Debug("调用业务模块修改通道列表");
                    ServerClient.CreateRequest("/Business/Channel/UpdateChannelList", param)
                        .Success(delegate (object _)
                        {
                            log.Debug("业务模块成功修改通道列表");
                        })
                        .Error(delegate (Exception ex)
                        {
                            log.Error(ex, "业务模块未能成功修改通道列表");
                        })
                        .Request();

                    // Reset before the stop status so the shared proxy no longer points at this
                    // task's logger UI.
                    LoggerGUI.LoggerGUI = null;
                    taskInstance.UpdateStatus("Stop");
                }
            }
            else
            {
                taskInstance.Shutdown();
            }

            log.Debug("修改完成");
        }
    }
}
