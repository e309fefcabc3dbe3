/*
 * Adds a PLC by passing the caller's string to the event server path /Business/Hub/Cpu/AddByName
 * while a progress task with its own page runs. A task is built from TTFactory, given a UI worker
 * and a main worker, and started. The code then needs the task's lock object, and if there is none
 * the task is shut down and nothing is sent. Inside the lock the shared LoggerGUI proxy is pointed
 * at the task's logger UI. The request is made, then the proxy is reset to null and the task is
 * marked Stop.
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

namespace PelmeDor.P700.Actuator.Impl
{
    [AppService(Names = new String[] { "AddCPUActuator" },
                Types = new Type[] { typeof(IAddCPUActuator) })]
    public class AddCPUActuatorImpl : IAddCPUActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient EventServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void AddCPUByName(string param)
        {
            log.Debug("增加PLC...");

            var taskInstance = CreateInstance();

            var uiWorker = CreateUIWorker();

            // The lambda is stored on the worker, so the page is built only when the worker
            // invokes it.
            uiWorker.OnCreateUI = () => new AddCPUAyncTaskPage();
            taskInstance.AddObject(uiWorker);

            var mainWorker = CreateMainWorker();
            taskInstance.AddObject(mainWorker);

            // The task has to be running before its lock and UI are asked for below.
            taskInstance.Run();

            var lockObj = TTLockHelper.GetTaskLock(taskInstance);

            // With no lock the task is shut down and the method returns before any request is made
            // or the proxy is touched.
            if(lockObj == null)
            {
                taskInstance.Shutdown();
                return;
            }

            lock(lockObj)
            {
                var loggerUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);

                // LoggerGUI is an injected shared proxy, and this routes it to this task's UI
                // until it is reset to null below.
                LoggerGUI.LoggerGUI = loggerUI;

                log.Debug("调用业务模块增加PLC");

                Action<object> success = (obj) =>
                {
                    log.Debug("业务模块成功增加PLC");
                };

                Action<Exception> error = (ex) =>
                {
                    log.Error(ex,"业务模块未能成功增加PLC");
                };

                // Both callbacks only log, so the outcome is not reported back to the caller of
                // AddCPUByName.
                EventServerClient.CreateRequest("/Business/Hub/Cpu/AddByName", param).Success(success).Error(error).Request();
                
                LoggerGUI.LoggerGUI = null;

                taskInstance.UpdateStatus("Stop");

            }
        }

       
    }

        
}
