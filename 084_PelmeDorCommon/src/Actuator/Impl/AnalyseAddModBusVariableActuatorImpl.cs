/*
 * Runs the analysis of variables to be added as a TATK task. A task instance gets a UI worker that
 * creates a waiting box and a main worker, and is then started. While holding the task's lock, the
 * request goes to the business module over the event server client, with the shared logger GUI
 * proxy pointed at the task's GUI for the length of the request. The task is then set to "Stop",
 * and the converted result is returned, or null if no lock is available or the request fails.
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
    /// 分析将要添加的变量的执行接口的实现
    /// </summary>
    [AppService(
        Name = "AnalyseAddModBusVariableActuator",
        Type = typeof(IAnalyseAddModBusVariableActuator))]
    public class AnalyseAddModBusVariableActuatorImpl : IAnalyseAddModBusVariableActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Resource

        /// <summary>
        /// Event bus client that carries the request to the business module. It is injected without
        /// a name.
        /// </summary>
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
        /// 分析将要添加的变量
        /// </summary>
        /// <param name="param">
        /// "[
        ///         {
        ///             "GlobalVariableName":"ccc",
        ///             "DataType":"Int",
        ///             "AddrOffset":539406
        ///         },
        ///         {
        ///             "GlobalVariableName":"aaaa",
        ///             "DataType":"Boo",
        ///             "AddrOffset":0,
        ///         }
        ///     ]"
        /// </param>
        public JToken AnalyseAddVariable(JToken param)
        {
            JToken analysisResultJToken = null;

            //创建Task任务
            ITTInstance tTask = new TTInstanceImpl();

            //创建UI工作器
            ITTUIWorker uiWorker = new TTUIWorkerImpl()
            {
                OnCreateUI = () => new AnalyseAddModBusVariableAyncTaskPage()
            };
            tTask.AddObject(uiWorker);

            //创建主工作器
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            tTask.AddObject(mainWorker);

            tTask.Run();

            // A null lock means no request is made: the task that was already started is shut down
            // and null is returned.
            object mlock = TTLockHelper.GetTaskLock(tTask);
            if (mlock == null)
            {
                tTask.Shutdown();
                return analysisResultJToken;
            }

            lock (mlock)
            {
                //从Task任务中获得GUI；
                ILoggerGUI loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(tTask);
                // Points the shared proxy at the task's window while the request runs. It is reset
                // to null right after the request, still inside the lock.
                LoggerGUI.LoggerGUI = loggerGUI;

                //调用业务模块分析变量分组
                log.Debug("调用业务模块分析将要添加的变量");
                // The result is captured only through the Success callback, and
                // analysisResultJToken is read as soon as Request returns.
                ServerClient.CreateRequest(
                    "/Business/ModBus/AnalyseAddVariable", param)
                .Success(analysisResultObject =>
                {
                    log.Debug("业务模块成功分析将要添加的变量");
                    // JToken.FromObject converts whatever object the business module replies with,
                    // so the reply does not need to already be a JToken.
                    analysisResultJToken = JToken.FromObject(analysisResultObject);
                })
                .Error(ex =>
                {
                    // A failure is only logged; analysisResultJToken stays null and the caller
                    // receives that null.
                    log.Error(ex, "业务模块未能成功分析将要添加的变量");
                })
                .Request();
                LoggerGUI.LoggerGUI = null;

                // The task is told to stop only after the request and the proxy reset have
                // finished, while the lock is still held.
                tTask.UpdateStatus("Stop");
            }
            return analysisResultJToken;
        }

        #endregion //Method
    }
}
