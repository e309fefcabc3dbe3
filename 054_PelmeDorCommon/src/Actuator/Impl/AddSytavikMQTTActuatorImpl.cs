/*
 * Adds a Sytavik MQTT entry by calling the business route /Business/MQTT/AddMQTT while a waiting
 * page is shown. AddMQTT builds a task from a UI worker, whose factory creates
 * AddSytavikMQTTAyncTaskPage, and a main worker, runs it, then takes the task lock. Inside the
 * lock it points the shared LoggerGUI proxy at the page, sends the request, clears the proxy and
 * sets the status to Stop. The id stored by the success callback is returned; otherwise the result
 * is null.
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
    Name = "AddSytavikMQTTActuator",
    Type = typeof(IAddSytavikMQTTActuator)
    )]
    public class AddSytavikMQTTActuatorImpl : IAddSytavikMQTTActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        public string AddMQTT(JToken param)
        {
            log.Debug("添加Sytavik MQTT...");
            String mqttId = null;
            ITTInstance task = new TTInstanceImpl();

            ITTUIWorker taskUIWorker = new TTUIWorkerImpl();
            taskUIWorker.OnCreateUI = () =>
            {
                return new AddSytavikMQTTAyncTaskPage();
            };
            task.AddObject(taskUIWorker);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            task.AddObject(taskMainWorker);

            task.Run();
            var taskLock = TTLockHelper.GetTaskLock(task);
            // Without a lock the request is never sent; the task is shut down and the caller gets
            // null, the same value a failed add yields.
            if (taskLock == null)
            {
                task.Shutdown();
                return null;
            }
            lock (taskLock)
            {
                // The as cast gives null if the page is not an ILoggerGUI, and then the proxy
                // points at nothing.
                LoggerGUI.LoggerGUI = taskUIWorker.TaskUI as ILoggerGUI;
                log.Debug("调用业务模块添加Sytavik MQTT");
                ServerClient.CreateRequest("/Business/MQTT/AddMQTT", param)
                .Success((mqttIdObject) =>
                {
                    log.Debug("业务模块成功添加Sytavik MQTT");
                    // A result that is not a string becomes null here, just as in the error case.
                    mqttId = mqttIdObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功添加Sytavik MQTT");
                })
                .Request();

                // The proxy is a shared service field, so it is reset before Stop rather than left
                // pointing at this task's page.
                LoggerGUI.LoggerGUI = null;

                task.UpdateStatus("Stop");
                log.Debug("添加完成");
            }
            return mqttId;
            
        }
    }
}
