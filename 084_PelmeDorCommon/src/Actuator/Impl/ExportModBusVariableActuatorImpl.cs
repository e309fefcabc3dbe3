/*
 * Exports the variable list by wrapping one business module request in a TATK task that shows a
 * waiting box. The task gets a UI worker and a main worker, is started, and its lock is taken.
 * Inside the lock, the shared logger GUI proxy points at the task's GUI while the request to
 * "/Business/ModBus/ExportVariableList" runs; the proxy is then cleared and the task is set to
 * "Stop". Nothing is returned, because success and failure are only written to the log.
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
    /// 导出变量的执行接口的实现
    /// </summary>
    [AppService(
        Name = "ExportModBusVariableActuator",
        Type = typeof(IExportModBusVariableActuator))]
    public class ExportModBusVariableActuatorImpl : IExportModBusVariableActuator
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
        /// 导出变量列表
        /// </summary>
        /// <param name="param">
        /// "{
        ///     "ExportFilePath":"your path",
        ///     "ProjectId":"123",
        ///     "Protocol":"ModBus"
        /// }"
        /// </param>
        public void ExportVariableList(JToken param)
        {
            //创建Task任务
            ITTInstance tTask = new TTInstanceImpl();

            //创建UI工作器
            ITTUIWorker uiWorker = new TTUIWorkerImpl()
            {
                OnCreateUI = () => new ExportModBusVariableAyncTaskPage()
            };
            tTask.AddObject(uiWorker);

            //创建主工作器
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            tTask.AddObject(mainWorker);

            tTask.Run();

            // Without a task lock the export is never attempted: the started task is shut down and
            // the method returns.
            object mlock = TTLockHelper.GetTaskLock(tTask);
            if (mlock == null)
            {
                tTask.Shutdown();
                return;
            }

            lock (mlock)
            {
                //从Task任务中获得GUI；
                ILoggerGUI loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(tTask);
                // Set before the request so the log output can reach the task's window, and reset
                // to null once the request has finished.
                LoggerGUI.LoggerGUI = loggerGUI;

                //调用ExportVariableActuateController的接口
                log.Debug("调用业务模块导出ModBus变量列表");
                // The param object, carrying the export file path, project id and protocol, is
                // forwarded unchanged. The reply body is ignored.
                ServerClient.CreateRequest(
                    "/Business/ModBus/ExportVariableList", param)
                .Success(_ =>
                {
                    log.Debug("业务模块成功导出ModBus变量列表");
                })
                .Error(ex =>
                {
                    // Errors are logged and not rethrown, so the caller of ExportVariableList
                    // cannot tell a failed export from a successful one.
                    log.Error(ex, "业务模块未能成功导出ModBus变量列表");
                })
                .Request();
                LoggerGUI.LoggerGUI = null;

                // The stop status is set inside the lock after the request, whatever its outcome.
                tTask.UpdateStatus("Stop");
            }
        }

        #endregion //Method
    }
}
