/*
 * Deletes a list of Siemens PLC variables through a progress task. The JSON array is passed
 * unchanged to the business module while the task lock is held. The logger proxy is bound to the
 * task UI for the duration of the request. Errors are logged only, and the method returns normally
 * whatever the outcome.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_DELETEVARIABLELIST命令的执行器实现
    /// </summary>
    [AppService(Name = "DeleteSiemensPLCVariableListActuator", Type = typeof(IDeleteSiemensPLCVariableListActuator))]
    public class DeleteSiemensPLCVariableListActuatorImpl : IDeleteSiemensPLCVariableListActuator
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteVariableList(JArray param)
        {
            log.Debug("删除西门子PLC变量列表...");

            ITTInstance instance = new TTInstanceImpl();

            //创建UI
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () => { return new DeleteSiemensPLCVariableListAyncTaskPage(); };
            instance.AddObject(uiWorker);

            //创建MainWorker
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);

            instance.Run();

            // A null lock shuts the task down and skips the request entirely, so nothing is
            // deleted.
            object taskLock = TTLockHelper.GetTaskLock(instance);
            if (taskLock == null)
            {
                instance.Shutdown();
            }
            else
            {
                lock (taskLock)
                {
                    ILoggerGUI loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
                    // Binding the proxy here sends log output from the request to this task's
                    // page; it is unbound again before Stop.
                    LoggerGUI.LoggerGUI = loggerGUI;

                    log.Debug("调用业务模块删除西门子PLC变量列表");
                    ServerClient.CreateRequest("/Business/PLC/Siemens/DeleteVariableList", param).Success((_) =>
                    {
                        log.Debug("业务模块成功删除西门子PLC变量列表");
                    }).Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功删除西门子PLC变量列表");
                    }).Request();

                    log.Debug("删除完成");
                    LoggerGUI.LoggerGUI = null;

                    // Stop is reached after success or failure alike, because neither callback
                    // throws.
                    instance.UpdateStatus("Stop");
                }
            }
        }

    }
}
