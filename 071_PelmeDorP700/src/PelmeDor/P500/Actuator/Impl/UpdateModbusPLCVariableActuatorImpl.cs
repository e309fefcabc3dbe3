/*
 * Runs a ModbusPLC variable-list update as a task that shows a UI. It builds a task instance
 * holding a UI worker, which creates the waiting page, and a main worker, then starts it. Under
 * the task's lock, it points the shared logger proxy at that task's logger UI and sends the JSON
 * parameters to the business endpoint. Afterwards it clears the proxy and marks the task stopped.
 * The two request callbacks only write log entries.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.UI;
using TorvoLin;
using TorvoLin.Common;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Actuator.Impl
{
    [AppService(Name = "UpdateModbusPLCVariableActuator",
           Type = typeof(IUpdateModbusPLCVariableActuator))]
    public class UpdateModbusPLCVariableActuatorImpl : IUpdateModbusPLCVariableActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource()]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改ModbusPLC变量列表...");
            ITTInstance instance = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () => { return new UpdateModbusPLCVariableListAyncTaskPage(); };
            instance.AddObject(uiWorker);
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);
            instance.Run();
            // When no lock is returned for the task, the instance is shut down and no request is
            // sent.
            Object lockObj = TTLockHelper.GetTaskLock(instance);
            if (lockObj == null)
            {
                instance.Shutdown();
                return;
            }
            lock (lockObj)
            {
                var loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
                // Logging through the shared proxy reaches this task's window until the proxy is
                // reset to null below.
                this.LoggerGUI.LoggerGUI = loggerGUI;
                log.Debug("调用业务模块修改ModbusPLC变量列表");
                this.ServerClient.CreateRequest("/Business/ModBus/PLC/UpdateVariableList", param)
                  .Success((_) => {
                      log.Debug("业务模块成功修改ModbusPLC变量列表");
                  })
                  .Error((ex) => {
                      log.Error(ex, "业务模块未能成功修改ModbusPLC变量列表");
                  })
                  .Request();

                this.LoggerGUI.LoggerGUI = null;
                log.Debug("修改完成");

                // Marks the task stopped once the request call has returned, after the proxy has
                // been cleared.
                instance.UpdateStatus("Stop");
            }
        }
    }
}
