/*
 * Updates a PROFINET module by running a task whose UI worker creates
 * ProfiNetModuleUpdateTaskPage, then forwarding param, under the task lock, to the
 * /Business/ProfiNet/UpdateModule route. Unlike the sub-module and slave routes, this route has no
 * Sub or Slave segment. Errors are logged and swallowed, and because the method is void the caller
 * gets no sign of failure.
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
    /// 修改PROFINET模块（IO控制器）执行器实现
    /// </summary>
    [AppService(Name = "ProfiNetModuleUpdateActuator", Type = typeof(IProfiNetModuleUpdateActuator))]
    public class ProfiNetModuleUpdateActuatorImpl : IProfiNetModuleUpdateActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public void UpdateModule(JToken param)
        {
            log.Debug("修改PROFINET模块...");

            var taskInstance = new TTInstanceImpl();
            var taskUIWorker = new TTUIWorkerImpl();

            taskUIWorker.OnCreateUI = () =>
            {
                return new ProfiNetModuleUpdateTaskPage();
            };
            taskInstance.AddObject(taskUIWorker);

            var taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();

            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock == null)
            {
                // Without a lock the task is shut down and the update is skipped, yet the method
                // still logs completion.
                taskInstance.Shutdown();
            }
            else
            {
                lock (taskLock)
                {
                    log.Debug("调用业务模块修改PROFINET模块");
                    ServerClient.CreateRequest("/Business/ProfiNet/UpdateModule", param)
                        .Success((object _) =>
                        {
                            log.Debug("业务模块成功修改PROFINET模块");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "业务模块未能成功修改PROFINET模块");
                        })
                        .Request();

                    // Status Stop is set inside the lock after Request returns, whether the
                    // callback reported success or an error.
                    taskInstance.UpdateStatus("Stop");
                }
            }

            log.Debug("修改完成");
        }
    }
}
