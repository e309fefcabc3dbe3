/*
 * Deletes a channel group by forwarding the string parameter to the business endpoint while a
 * progress task with a waiting page runs. The task is built from a UI worker and a main worker and
 * started. When it supplies a lock, the request is made under that lock with the shared logger
 * proxy aimed at the task's logger UI.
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
    [AppService(Name = "DataLinkChannelGroupFActuator", Type = typeof(IDataLinkChannelGroupFActuator))]
    public class DataLinkChannelGroupFActuatorImpl : IDataLinkChannelGroupFActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        private static ILogger log = LogManager.GetCurrentClassLogger();

        public void DeleteGroup(string param)
        {
            log.Debug("删除通道分组...");

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker uiWorker = new TTUIWorkerImpl()
            {
                OnCreateUI = () => new ChannelGroupDeleteTaskPage()
            };
            taskInstance.AddObject(uiWorker);

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(mainWorker);

            taskInstance.Run();

            // With a null lock the else branch shuts the task down and the delete request is never
            // sent.
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    var logUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);
                    LoggerGUI.LoggerGUI = logUI;

                    log.Debug("调用业务模块删除通道分组");
                    ServerClient.CreateRequest("/Business/Channel/DeleteGroup", param)
                        .Success(delegate (object _)
                        {
                            log.Debug("业务模块成功删除通道分组");
                        })
                        .Error(delegate (Exception ex)
                        {
                            log.Error(ex, "业务模块未能成功删除通道分组");
                        })
                        .Request();

                    // Clearing the proxy detaches this task's logger UI before the task is marked
                    // stopped.
                    LoggerGUI.LoggerGUI = null;
                    taskInstance.UpdateStatus("Stop");
                }
            }
            else
            {
                taskInstance.Shutdown();
            }

            log.Debug("删除完成");
        }
    }
}
