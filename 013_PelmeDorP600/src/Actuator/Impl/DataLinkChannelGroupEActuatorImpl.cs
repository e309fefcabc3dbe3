/*
 * Adds a channel group by name by forwarding the JSON parameter to the business endpoint while a
 * progress task with a waiting page runs. The task instance is built from a UI worker, which
 * creates ChannelGroupAddTaskPage, and a main worker, and is then started. If the task yields a
 * lock, the request runs under that lock with the shared logger proxy pointed at the task's logger
 * UI. Afterwards the proxy is cleared and the task is marked stopped. Without a lock the task is
 * shut down and no request is sent.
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
    [AppService(Name = "DataLinkChannelGroupEActuator", Type = typeof(IDataLinkChannelGroupEActuator))]
    public class DataLinkChannelGroupEActuatorImpl : IDataLinkChannelGroupEActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        private static ILogger log = LogManager.GetCurrentClassLogger();

        public string AddGroupByName(JToken param)
        {
            log.Debug("添加通道分组...");

            // Stays null unless the Success callback has set it, so the caller gets null on a
            // logged error, on a non-string result, or when no task lock was obtained.
            string groupId = null;

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker uiWorker = new TTUIWorkerImpl()
            {
                OnCreateUI = () => new ChannelGroupAddTaskPage()
            };
            taskInstance.AddObject(uiWorker);

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(mainWorker);

            taskInstance.Run();

            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    var logUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);
                    LoggerGUI.LoggerGUI = logUI;

                    log.Debug("调用业务模块添加通道分组");
                    ServerClient.CreateRequest("/Business/Channel/AddGroupByName", param)
                        .Success(delegate (object groupIdObject)
                        {
                            log.Debug("业务模块成功添加通道分组");
                            groupId = groupIdObject as string;
                        })
                        .Error(delegate (Exception ex)
                        {
                            log.Error(ex, "业务模块未能成功添加通道分组");
                        })
                        .Request();

                    LoggerGUI.LoggerGUI = null;
                    taskInstance.UpdateStatus("Stop");
                }
            }
            else
            {
                taskInstance.Shutdown();
            }

            log.Debug("添加完成");
            return groupId;
        }
    }
}
