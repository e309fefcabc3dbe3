/*
 * Adds a PROFINET slave device by wrapping one business request in a task. The method builds a
 * task instance with a UI worker that creates ProfiNetSlaveDeviceAddTaskPage and a main worker,
 * runs it, and then takes the task lock. Inside the lock it points the shared LoggerGUI proxy at
 * the task's logger UI, sends param to the slave AddDevice route, clears the proxy again and marks
 * the task Stop. The returned id comes only from the Success callback.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// 添加PROFINET从站设备执行器实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetSlaveDeviceCActuator", Type = typeof(IDataLinkProfiNetSlaveDeviceCActuator))]
    public class DataLinkProfiNetSlaveDeviceCActuatorImpl : IDataLinkProfiNetSlaveDeviceCActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// Shared proxy whose LoggerGUI property points at this task's logger UI only while the
        /// request is made; it is set back to null afterwards.
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public string AddDevice(JToken param)
        {
            log.Debug("添加PROFINET从站设备...");
            string deviceId = null;

            var taskInstance = new TTInstanceImpl();
            var taskUIWorker = new TTUIWorkerImpl();

            taskUIWorker.OnCreateUI = () =>
            {
                return new ProfiNetSlaveDeviceAddTaskPage();
            };
            taskInstance.AddObject(taskUIWorker);

            var taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();

            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // When there is no lock, the task is shut down, no request is sent and null is
            // returned.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
            }
            else
            {
                lock (taskLock)
                {
                    ILoggerGUI taskLoggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);
                    LoggerGUI.LoggerGUI = taskLoggerGUI;

                    log.Debug("调用业务模块添加PROFINET从站设备");
                    ServerClient.CreateRequest("/Business/ProfiNet/Slave/AddDevice", param)
                        .Success((object deviceIdObject) =>
                        {
                            log.Debug("业务模块成功添加PROFINET从站设备");
                            // A non-string result becomes null through as, so callers see null on
                            // error, on a missing lock and on an unexpected result type alike.
                            deviceId = deviceIdObject as string;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "业务模块未能成功添加PROFINET从站设备");
                        })
                        .Request();

                    LoggerGUI.LoggerGUI = null;

                    taskInstance.UpdateStatus("Stop");
                }
            }

            log.Debug("添加完成");
            return deviceId;
        }
    }
}
