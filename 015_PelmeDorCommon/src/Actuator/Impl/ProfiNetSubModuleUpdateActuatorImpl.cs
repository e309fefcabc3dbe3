/*
 * Updates a PROFINET sub-module. A task is built with a ProfiNetSubModuleUpdateTaskPage UI worker
 * and a main worker and run, the task lock is fetched, and under that lock the JSON param is sent
 * unchanged to the Sub/UpdateModule route. The Success and Error callbacks only log, and the task
 * is then marked Stop.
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
    /// 修改PROFINET子模块（IO模块）执行器实现
    /// </summary>
    [AppService(Name = "ProfiNetSubModuleUpdateActuator", Type = typeof(IProfiNetSubModuleUpdateActuator))]
    public class ProfiNetSubModuleUpdateActuatorImpl : IProfiNetSubModuleUpdateActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public void UpdateModule(JToken param)
        {
            log.Debug("修改PROFINET子模块...");

            var taskInstance = new TTInstanceImpl();
            var taskUIWorker = new TTUIWorkerImpl();

            taskUIWorker.OnCreateUI = () =>
            {
                return new ProfiNetSubModuleUpdateTaskPage();
            };
            taskInstance.AddObject(taskUIWorker);

            var taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();

            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock == null)
            {
                // A null lock ends the task through Shutdown and skips the update request
                // entirely.
                taskInstance.Shutdown();
            }
            else
            {
                lock (taskLock)
                {
                    log.Debug("调用业务模块修改PROFINET子模块");
                    // The request is issued while taskLock is held, so it runs only once this
                    // caller owns the task's lock object.
                    ServerClient.CreateRequest("/Business/ProfiNet/Sub/UpdateModule", param)
                        .Success((object _) =>
                        {
                            log.Debug("业务模块成功修改PROFINET子模块");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "业务模块未能成功修改PROFINET子模块");
                        })
                        .Request();

                    taskInstance.UpdateStatus("Stop");
                }
            }

            log.Debug("修改完成");
        }
    }
}
