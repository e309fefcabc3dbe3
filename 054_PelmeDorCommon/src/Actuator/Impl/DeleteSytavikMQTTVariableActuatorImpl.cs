/*
 * Deletes one Sytavik MQTT variable by sending its string identifier to the business module.
 * DeleteVariable runs a task built from a progress page and a main worker, and proceeds only if
 * the task's lock can be taken. While locked, the shared LoggerGUI proxy is aimed at the task
 * page. The request is then sent, the proxy is reset to null, and the task status becomes "Stop".
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using System;
using TorvoLin;
using TorvoLin.Common.TATK;
using NLog;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// Registered as the DeleteSytavikMQTTVariableActuator service; the fields below are filled in
    /// by the app container through AppResource.
    /// </summary>
    [AppService(Name = "DeleteSytavikMQTTVariableActuator", Type = typeof(IDeleteSytavikMQTTVariableActuator))]
    public class DeleteSytavikMQTTVariableActuatorImpl : IDeleteSytavikMQTTVariableActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteVariable(string param)
        {
            log.Debug("删除云启MQTT变量...");

            ITTInstance taskInstance = new TTInstanceImpl();

            ITTUIWorker tuiw = new TTUIWorkerImpl();
            tuiw.OnCreateUI = () => new DeleteSytavikMQTTVariableAyncTaskPage();
            taskInstance.AddObject(tuiw);

            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);

            taskInstance.Run();
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // A missing lock shuts the task down and returns quietly, and the delete is never
            // requested.
            if (taskLock == null)
            {
                taskInstance.Shutdown();
                return;
            }
            lock (taskLock)
            {
                // A page that is not an ILoggerGUI leaves the proxy with a null target.
                LoggerGUI.LoggerGUI = tuiw.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块删除云启MQTT变量");
                // The response body is ignored; success and failure are both only logged, and the
                // method returns normally either way.
                ServerClient.CreateRequest("/Business/MQTT/Sytavik/DeleteVariable", param)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功删除云启MQTT变量");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功删除云启MQTT变量");
                    })
                    .Request();
                LoggerGUI.LoggerGUI = null;
                taskInstance.UpdateStatus("Stop");

                log.Debug("删除完成");
            }
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}
