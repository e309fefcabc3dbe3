/*
 * Deletes a PROFINET module while a waiting task runs. DeleteModule starts a task instance with a
 * UI worker that creates ProfiNetModuleDeleteTaskPage and a main worker. It then takes the task
 * lock, sends the string parameter to /Business/ProfiNet/DeleteModule and sets the task status to
 * Stop.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using NLog;

namespace PelmeDor.Common.Actuator.Impl
{
    [AppService(Name = "ProfiNetModuleDeleteActuator", Type = typeof(IProfiNetModuleDeleteActuator))]
    public class ProfiNetModuleDeleteActuatorImpl : IProfiNetModuleDeleteActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        private static Logger log = LogManager.GetCurrentClassLogger();

        public void DeleteModule(string param)
        {
            log.Debug("调用业务模块删除PROFINET模块...");
            ITTInstance instance = new TTInstanceImpl();
            ITTUIWorker UIWorker = new TTUIWorkerImpl();
            UIWorker.OnCreateUI = () => { return new ProfiNetModuleDeleteTaskPage(); };
            instance.AddObject(UIWorker);
            ITTMainWorker Worker = new TTMainWorkerImpl();
            instance.AddObject(Worker);
            instance.Run();
            // When no lock is returned, the task is shut down and no delete request is made. The
            // caller gets no sign of this, because the method returns void.
            var locker = TTLockHelper.GetTaskLock(instance);
            if (null == locker)
            {
                instance.Shutdown();
            }
            else
            {
                lock (locker)
                {
                    log.Debug("调用业务模块删除PROFINET模块");
                    // Both callbacks only log, so whether the delete succeeded is not passed back
                    // to the caller.
                    ServerClient.CreateRequest("/Business/ProfiNet/DeleteModule",param)
                    .Success((obj) =>
                    {
                        log.Debug("业务模块成功删除PROFINET模块");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功删除PROFINET模块");
                    })
                    .Request();	
                    // The status is set to Stop inside the lock, after Request() returns, whatever
                    // the outcome of the request.
                    instance.UpdateStatus("Stop");
                }
            }
            log.Debug("删除完成");
        }
    }
}
