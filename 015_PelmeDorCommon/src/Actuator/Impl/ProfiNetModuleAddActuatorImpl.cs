/*
 * Adds a PROFINET module by running a waiting task around a business request. AddModule builds a
 * task instance with a UI worker that creates ProfiNetModuleAddTaskPage and a main worker, and
 * then runs it. It then sends the parameter to /Business/ProfiNet/AddModule while holding the task
 * lock, and finally sets the task status to Stop.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using NLog;

namespace PelmeDor.Common.Actuator.Impl
{
    [AppService(Name = "ProfiNetModuleAddActuator", Type = typeof(IProfiNetModuleAddActuator))]
    public class ProfiNetModuleAddActuatorImpl : IProfiNetModuleAddActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        private static Logger log = LogManager.GetCurrentClassLogger();

        public string AddModule(JToken param)
        {
            log.Debug("添加PROFINET模块...");
            // Stays null when no task lock is obtained or the request fails. It also stays null
            // when the success value is not a string, because the as cast yields null.
            String moduleId = null;
            ITTInstance instance = new TTInstanceImpl();
            ITTUIWorker UIWorker = new TTUIWorkerImpl();
            UIWorker.OnCreateUI = () => { return new ProfiNetModuleAddTaskPage(); };
            instance.AddObject(UIWorker);
            ITTMainWorker Worker = new TTMainWorkerImpl();
            instance.AddObject(Worker);
            instance.Run();
            // With no lock, the task is shut down and the business request is skipped, so the
            // method returns null.
            var locker = TTLockHelper.GetTaskLock(instance);
            if (null == locker)
            {
                instance.Shutdown();
            }
            else
            {
                lock (locker)
                {
                    log.Debug("调用业务模块添加PROFINET模块");
                    ServerClient.CreateRequest("/Business/ProfiNet/AddModule",param) 
                    .Success((moduleIdObject) =>
                    {
                        log.Debug("业务模块成功添加PROFINET模块");
                        moduleId = moduleIdObject as String;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功添加PROFINET模块");
                    })
                    .Request();	
                    // moduleId is read after Request() returns, so it holds a value only if the
                    // Success callback has run by then.
                    instance.UpdateStatus("Stop");

                }
            }
            log.Debug("添加完成");
            return moduleId;
        }
    }
}
