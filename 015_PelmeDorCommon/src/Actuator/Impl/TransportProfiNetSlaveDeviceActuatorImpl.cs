/*
 * Updates a PROFINET slave device by wrapping a single business request in a task whose UI worker
 * creates ProfiNetSlaveDeviceUpdateTaskPage. After Run, the task lock is fetched. If there is one,
 * the JSON param goes to the Slave/UpdateDevice route under that lock and the task is marked Stop;
 * otherwise the task is shut down. Results are only logged and the method returns nothing.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// 修改PROFINET从站设备执行器实现
    /// </summary>
    [AppService(Name = "TransportProfiNetSlaveDeviceActuator", Type = typeof(ITransportProfiNetSlaveDeviceActuator))]
    public class TransportProfiNetSlaveDeviceActuatorImpl : ITransportProfiNetSlaveDeviceActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public void UpdateDevice(JToken param)
        {
            log.Debug("修改PROFINET从站设备...");

            var taskInstance = new TTInstanceImpl();
            var taskUIWorker = new TTUIWorkerImpl();

            taskUIWorker.OnCreateUI = () =>
            {
                return new ProfiNetSlaveDeviceUpdateTaskPage();
            };
            taskInstance.AddObject(taskUIWorker);

            var taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();

            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // Null lock path: no update request is sent, only Shutdown and then the completion
            // log.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
            }
            else
            {
                lock (taskLock)
                {
                    log.Debug("调用业务模块修改PROFINET从站设备");
                    ServerClient.CreateRequest("/Business/ProfiNet/Slave/UpdateDevice", param)
                        .Success((object _) =>
                        {
                            log.Debug("业务模块成功修改PROFINET从站设备");
                        })
                        .Error((Exception ex) =>
                        {
                            // Failures are logged together with the exception and are not
                            // rethrown, so callers cannot detect them.
                            log.Error(ex, "业务模块未能成功修改PROFINET从站设备");
                        })
                        .Request();

                    taskInstance.UpdateStatus("Stop");
                }
            }

            log.Debug("修改完成");
        }
    }
}
