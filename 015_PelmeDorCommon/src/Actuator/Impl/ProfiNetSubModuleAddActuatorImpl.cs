/*
 * Adds a PROFINET sub-module and returns its id. A task with a ProfiNetSubModuleAddTaskPage UI
 * worker and a main worker is run, and while holding the task lock the method posts param to the
 * Sub/AddModule route. The flow matches the slave device add, except that no logger UI is
 * redirected. The result is read from the Success callback into moduleId.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// 添加PROFINET子模块（IO模块）执行器实现
    /// </summary>
    [AppService(Name = "ProfiNetSubModuleAddActuator", Type = typeof(IProfiNetSubModuleAddActuator))]
    public class ProfiNetSubModuleAddActuatorImpl : IProfiNetSubModuleAddActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public string AddModule(JToken param)
        {
            log.Debug("添加PROFINET子模块...");
            string moduleId = null;

            var taskInstance = new TTInstanceImpl();
            var taskUIWorker = new TTUIWorkerImpl();

            taskUIWorker.OnCreateUI = () =>
            {
                return new ProfiNetSubModuleAddTaskPage();
            };
            taskInstance.AddObject(taskUIWorker);

            var taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();

            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock == null)
            {
                // With no lock, the task is shut down and null is returned without any request
                // being sent.
                taskInstance.Shutdown();
            }
            else
            {
                lock (taskLock)
                {
                    log.Debug("调用业务模块添加PROFINET子模块");
                    ServerClient.CreateRequest("/Business/ProfiNet/Sub/AddModule", param)
                        .Success((object moduleIdObject) =>
                        {
                            log.Debug("业务模块成功添加PROFINET子模块");
                            // The as cast yields null for a non-string result, so null is returned
                            // for a failure, for a missing lock and for an unexpected result type
                            // alike.
                            moduleId = moduleIdObject as string;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "业务模块未能成功添加PROFINET子模块");
                        })
                        .Request();

                    taskInstance.UpdateStatus("Stop");
                }
            }

            log.Debug("添加完成");
            return moduleId;
        }
    }
}
