/*
 * Runs a Siemens PLC variable-list add as a progress task. A task instance is built from a UI
 * worker and a main worker and then started. Its task lock is held while the parameters go to the
 * business module through the event server. The logger proxy points at the task's UI only for the
 * length of the request. The task is set to Stop before any captured error is rethrown, so the
 * task ends whether the request succeeded or failed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_ADDVARIABLELIST命令的执行器实现
    /// </summary>
    [AppService(Name = "AddSiemensPLCVariableListActuator", Type = typeof(IAddSiemensPLCVariableListActuator))]
    public class AddSiemensPLCVariableListActuatorImpl : IAddSiemensPLCVariableListActuator
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// Runs the add as a progress task and returns the variable ids from the business module.
        /// Returns null if the task lock is unavailable or the result is not a JArray; a failed
        /// request is thrown to the caller once the task has stopped.
        /// </summary>
        public JArray AddVariableList(JToken param)
        {
            log.Debug("添加西门子PLC设备列表...");

            // This stays null unless the Success callback assigns it, so every path that skips or
            // fails the request returns null.
            JArray variableIdJArray = null;

            ITTInstance instance = new TTInstanceImpl();

            //创建UI
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () => { return new AddSiemensPLCVariableListAyncTaskPage(); };
            instance.AddObject(uiWorker);

            //创建MainWorker
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);

            instance.Run();

            // With no lock the task is shut down and no request is sent, which leads to the null
            // return.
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
                    // Log output goes to this task's UI while the request runs; the proxy is reset
                    // to null afterwards so it no longer points at this task.
                    LoggerGUI.LoggerGUI = loggerGUI;

                    log.Debug("调用业务模块添加西门子PLC变量列表");
                    // The callbacks capture this local, and it is checked only after Request
                    // returns, so an error is rethrown only if the Error callback has run by then.
                    System.Exception failure = null;
                    ServerClient.CreateRequest("/Business/PLC/Siemens/AddVariableList", param).Success((variableIdListObject) =>
                    {
                        log.Debug("业务模块成功添加西门子PLC变量列表");

                        // The as-cast turns a response that is not an array into null rather than
                        // an exception.
                        variableIdJArray = variableIdListObject as JArray;
                    }).Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功添加西门子PLC变量列表");
                        failure = ex;
                    }).Request();

                    log.Debug("添加完成");
                    LoggerGUI.LoggerGUI = null;

                    // Stop is set before the rethrow below, so the caller sees the exception only
                    // after the task has ended.
                    instance.UpdateStatus("Stop");
                    if (failure != null)
                    {
                        throw new System.Exception("业务模块未能成功添加西门子PLC变量列表", failure);
                    }
                }
            }

            return variableIdJArray;
        }

    }
}
