/*
 * Imports a variable list through the same TATK task pattern as the other actuators. A task with a
 * waiting box UI worker and a main worker is started, its lock is taken, the shared logger GUI
 * proxy is pointed at the task's GUI, and "/Business/ModBus/ImportVariableList" is requested. The
 * proxy is then cleared and the task is set to "Stop". The method returns the reply as a JArray,
 * or null when no lock is available, the request fails or the reply has another type.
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
    /// 导入变量的执行接口的实现
    /// </summary>
    [AppService(
        Name = "ImportModBusVariableActuator",
        Type = typeof(IImportModBusVariableActuator))]
    public class ImportModBusVariableActuatorImpl : IImportModBusVariableActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Resource

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GUI栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        #endregion    //Resource

        #region Method

        /// <summary>
        /// 导入变量列表
        /// </summary>
        /// <param name="param">
        /// "{
        ///     "ExportFilePath":"your path",
        ///     "ProjectId":"123",
        ///     "Protocol":"ModBus"
        /// }"
        /// </param>
        /// <returns></returns>
        public JArray ImportVariableList(JToken param)
        {
            JArray variableJArray = null;
            //创建Task任务
            ITTInstance tTask = new TTInstanceImpl();

            //创建UI工作器
            ITTUIWorker uiWorker = new TTUIWorkerImpl()
            {
                OnCreateUI = () => new ImportModBusVariableAyncTaskPage()
            };
            tTask.AddObject(uiWorker);

            //创建主工作器
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            tTask.AddObject(mainWorker);

            tTask.Run();

            object mlock = TTLockHelper.GetTaskLock(tTask);
            // No lock means no import: the task is shut down and null is returned.
            if (mlock == null)
            {
                tTask.Shutdown();
                return variableJArray;
            }

            lock (mlock)
            {
                //从Task任务中获得GUI；
                ILoggerGUI loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(tTask);
                // The proxy is shared through injection and is cleared again below, so the task's
                // window receives log output only while the request runs.
                LoggerGUI.LoggerGUI = loggerGUI;

                //调用ImportVariableSetupController的接口
                log.Debug("调用业务模块导入ModBus变量列表");
                ServerClient.CreateRequest(
                    "/Business/ModBus/ImportVariableList", param)
                .Success(variableListObject =>
                {
                    log.Debug("业务模块成功导入ModBus变量列表");
                    // The reply is kept only if it already is a JArray, and any other type leaves
                    // null. The analyse actuator differs here, because it converts its reply with
                    // JToken.FromObject.
                    variableJArray = variableListObject as JArray;
                })
                .Error(ex =>
                {
                    // The failure is logged and variableJArray stays null, so the caller sees no
                    // error, only a null list.
                    log.Error(ex, "业务模块未能成功导入ModBus变量列表");
                })
                .Request();
                LoggerGUI.LoggerGUI = null;

                tTask.UpdateStatus("Stop");
            }
            // Null here covers every failure case listed above.
            return variableJArray;
        }

        #endregion    //Method
    }
}
