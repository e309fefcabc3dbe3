/*
 * Deletes a PROFINET slave device through the business module inside a task. The method builds a
 * task instance holding a UI worker that creates ProfiNetSlaveDeviceDeleteTaskPage and a main
 * worker, runs it, and sends the delete request only while it holds the task lock. The string
 * param is used as the request payload unchanged. Success and failure are only logged, so callers
 * get no result.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using NLog;
using System;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// 删除PROFINET从站设备执行器实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetSlaveDeviceDActuator", Type = typeof(IDataLinkProfiNetSlaveDeviceDActuator))]
    public class DataLinkProfiNetSlaveDeviceDActuatorImpl : IDataLinkProfiNetSlaveDeviceDActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public void DeleteDevice(string param)
        {
            log.Debug("调用业务模块删除PROFINET从站设备...");

            var taskInstance = new TTInstanceImpl();
            var taskUIWorker = new TTUIWorkerImpl();

            taskUIWorker.OnCreateUI = () =>
            {
                return new ProfiNetSlaveDeviceDeleteTaskPage();
            };
            taskInstance.AddObject(taskUIWorker);

            var taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();

            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock == null)
            {
                // No lock means no request: the task is shut down and the method just logs
                // completion.
                taskInstance.Shutdown();
            }
            else
            {
                lock (taskLock)
                {
                    log.Debug("调用业务模块删除PROFINET从站设备");
                    ServerClient.CreateRequest("/Business/ProfiNet/Slave/DeleteDevice", param)
                        .Success((object _) =>
                        {
                            log.Debug("业务模块成功删除PROFINET从站设备");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "业务模块未能成功删除PROFINET从站设备");
                        })
                        .Request();

                    // The task is marked Stop after the request call, while the task lock is still
                    // held.
                    taskInstance.UpdateStatus("Stop");
                }
            }

            log.Debug("删除完成");
        }
    }
}
