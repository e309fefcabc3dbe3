/*
 * Updates a PROFINET variable group through the business layer while a task runs, and returns
 * whether the update reported success. UpdateGroup adds a waiting page only when no logger GUI is
 * present, adds a main worker in every case and runs the task. It sends the request only if a task
 * lock is obtained, and then stops the task.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using TorvoLin;
using TorvoLin.Common.TATK;
using NLog;

namespace PelmeDor.Common.Actuator.Impl
{
    [AppService(Name = "ProfiNetVariableGroupUpdateActuator", Type = typeof(IProfiNetVariableGroupUpdateActuator))]
    public class ProfiNetVariableGroupUpdateActuatorImpl : IProfiNetVariableGroupUpdateActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")] 
		public ILoggerGUIProxy LoggerGUI;
        private static Logger log = LogManager.GetCurrentClassLogger();

        public bool UpdateGroup(JToken param)
        {
            log.Debug("修改PROFINET变量分组...");
            Boolean result = false;
            ITTInstance instance = new TTInstanceImpl();
            // If a logger GUI is already present, the task runs with only the main worker and no
            // ProfiNetVariableGroupUpdateTaskPage is created. A null LoggerGUI field throws here.
            if (null == LoggerGUI.LoggerGUI)
            {
                ITTUIWorker UIWorker = new TTUIWorkerImpl();
                UIWorker.OnCreateUI = () => { return new ProfiNetVariableGroupUpdateTaskPage(); };
                instance.AddObject(UIWorker);
            }
            ITTMainWorker Worker = new TTMainWorkerImpl();
            instance.AddObject(Worker);
            instance.Run();
            // The lock object is only checked for null here and is not entered. A null lock shuts
            // the task down and leaves result false.
            var locker = TTLockHelper.GetTaskLock(instance);
            if (null == locker)
            {
                instance.Shutdown();
            }
            else
            {
                log.Debug("调用业务模块修改PROFINET变量分组");
                ServerClient.CreateRequest("/Business/ProfiNet/Variable/UpdateGroup",param)
                .Success((resultObject) =>
                {
                    log.Debug("业务模块成功修改PROFINET变量分组");
                    // This cast throws if resultObject is null or is not a boxed Boolean. On the
                    // Error path, result keeps its initial false.
                    result = (Boolean)resultObject;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功修改PROFINET变量分组");
                })
                .Request();	
                instance.UpdateStatus("Stop");
            }
            log.Debug("修改完成");
            return result;
        }
    }
}
