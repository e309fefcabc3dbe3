/*
 * Deletes a PROFINET sub-module. A task with a ProfiNetSubModuleDeleteTaskPage UI worker and a
 * main worker is run, and the string param is sent to the Sub/DeleteModule route while the task
 * lock is held. Outcomes are only logged and the caller receives nothing back, so a failed delete
 * looks the same as a successful one.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using NLog;
using System;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// 删除PROFINET子模块（IO模块）执行器实现
    /// </summary>
    [AppService(Name = "ProfiNetSubModuleDeleteActuator", Type = typeof(IProfiNetSubModuleDeleteActuator))]
    public class ProfiNetSubModuleDeleteActuatorImpl : IProfiNetSubModuleDeleteActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public void DeleteModule(string param)
        {
            log.Debug("调用业务模块删除PROFINET子模块...");

            var taskInstance = new TTInstanceImpl();
            var taskUIWorker = new TTUIWorkerImpl();

            taskUIWorker.OnCreateUI = () =>
            {
                return new ProfiNetSubModuleDeleteTaskPage();
            };
            taskInstance.AddObject(taskUIWorker);

            var taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();

            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock == null)
            {
                // When no lock is returned, the delete is skipped and the task is shut down
                // instead of being marked Stop.
                taskInstance.Shutdown();
            }
            else
            {
                lock (taskLock)
                {
                    log.Debug("调用业务模块删除PROFINET子模块");
                    ServerClient.CreateRequest("/Business/ProfiNet/Sub/DeleteModule", param)
                        .Success((object _) =>
                        {
                            log.Debug("业务模块成功删除PROFINET子模块");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "业务模块未能成功删除PROFINET子模块");
                        })
                        .Request();

                    // Stop is set only on the locked path; the unlocked path ends with Shutdown.
                    taskInstance.UpdateStatus("Stop");
                }
            }

            log.Debug("删除完成");
        }
    }
}
