/*
 * Deletes a CPU by sending the caller's string to /Business/Hub/Cpu/DeleteCpu while a progress
 * task runs. The task comes from TTFactory with a UI worker, which creates the delete page, and a
 * main worker, and it is started before anything else. If the task yields no lock object, it is
 * shut down and the method returns without contacting the server. Within the lock the shared
 * LoggerGUI proxy is set to the task's logger UI, the request is made, and then the proxy is
 * cleared and the status set to Stop.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using static TorvoLin.Common.TATK.TTFactory;
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using TorvoLin;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator.Impl
{
    [AppService(Names = new String[] { "DeleteCPUActuator" },
                Types = new Type[] { typeof(IDeleteCPUActuator) })]
    public class DeleteCPUActuatorImpl : IDeleteCPUActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteCPU(string param)
        {
            log.Debug("删除PLC...");

            var taskInstance = CreateInstance();

            var uiWorker = CreateUIWorker();
            uiWorker.OnCreateUI = () => new DeleteCPUAyncTaskPage();
            taskInstance.AddObject(uiWorker);

            var mainWorker = CreateMainWorker();
            taskInstance.AddObject(mainWorker);

            taskInstance.Run();

            // The lock comes from the running task, so Run has to be called first.
            var lockObj = TTLockHelper.GetTaskLock(taskInstance);

            if(lockObj == null)
            {
                taskInstance.Shutdown();
                return;
            }

            lock(lockObj)
            {
                var loggerUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);

                // This routes the injected proxy to the task's UI, and the null assignment below
                // undoes it.
                LoggerGUI.LoggerGUI = loggerUI;

                log.Debug("调用业务模块删除指定Cpu");

                Action<object> success = (_) =>
                {
                    log.Debug("业务模块成功删除Cpu");
                };

                Action<Exception> error = (e) =>
                {
                    log.Error(e, "业务模块未能成功删除Cpu");
                };

                // The callbacks only log the outcome; no result or exception leaves DeleteCPU.
                ServerClient.CreateRequest("/Business/Hub/Cpu/DeleteCpu", param).Success(success).Error(error).Request();


                LoggerGUI.LoggerGUI = null;

                taskInstance.UpdateStatus("Stop");
            }
        }
    }
}
