/*
 * Adds one Sytavik MQTT variable through the business route /Business/MQTT/Sytavik/AddVariable
 * while AddSytavikMQTTVariableAyncTaskPage is shown. AddVariable builds a task from a UI worker
 * and a main worker, runs it and takes its lock. If there is no lock it shuts the task down and
 * returns null. Under the lock it routes LoggerGUI to the page, sends the request, resets the
 * proxy and marks the task Stop. The returned id comes from the success callback and stays null on
 * error.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using TorvoLin;
using TorvoLin.Common.TATK;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator.Impl
{
    [AppService(
    Name = "AddSytavikMQTTVariableActuator",
    Type = typeof(IAddSytavikMQTTVariableActuator)
    )]
    public class AddSytavikMQTTVariableActuatorImpl : IAddSytavikMQTTVariableActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        public string AddVariable(JToken param)
        {
            log.Debug("添加Sytavik MQTT变量...");
            String variableId = null;
            ITTInstance task = new TTInstanceImpl();

            ITTUIWorker taskUIWorker = new TTUIWorkerImpl();
            taskUIWorker.OnCreateUI = () =>
            {
                return new AddSytavikMQTTVariableAyncTaskPage();
            };
            task.AddObject(taskUIWorker);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            task.AddObject(taskMainWorker);

            task.Run();
            var taskLock = TTLockHelper.GetTaskLock(task);
            // Returning here skips the request entirely, so a null result can mean either no lock
            // or a failed add.
            if (taskLock == null)
            {
                task.Shutdown();
                return null;
            }
            lock (taskLock)
            {
                // The order matters: the proxy is pointed at the page before the request so that
                // its output can reach the page, and it is cleared afterwards.
                LoggerGUI.LoggerGUI = taskUIWorker.TaskUI as ILoggerGUI;
                log.Debug("调用业务模块添加Sytavik MQTT变量");
                ServerClient.CreateRequest("/Business/MQTT/Sytavik/AddVariable", param)
                .Success((variableIdObject) =>
                {
                    log.Debug("业务模块成功添加Sytavik MQTT变量");
                    // Only a string result is kept; any other type is turned into null by the as
                    // cast.
                    variableId = variableIdObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功添加Sytavik MQTT变量");
                })
                .Request();

                LoggerGUI.LoggerGUI = null;

                // Setting Stop comes after the proxy reset, so the page is not the log target when
                // the task ends.
                task.UpdateStatus("Stop");
                log.Debug("添加完成");
            }
            return variableId;
            
        }
    }
}
