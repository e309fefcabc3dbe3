/*
 * Deletes a single Siemens PLC variable through a progress task. A task instance holding a UI
 * worker and a main worker is run, and its task lock is then acquired. Inside the lock the string
 * parameter is posted to the business module's delete-variable route. Failures are logged but not
 * raised, so the caller gets no sign that a request failed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// COMMON_PLC_MITSUBISHI_DELETEVARIABLE命令的执行器实现
    /// </summary>
    [AppService(Name = "DeleteSiemensPLCVariableActuator", Type = typeof(IDeleteSiemensPLCVariableActuator))]
    public class DeleteSiemensPLCVariableActuatorImpl : IDeleteSiemensPLCVariableActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteVariable(string param)
        {
            log.Debug("删除西门子PLC变量...");

            ITTInstance instance = new TTInstanceImpl(); 

            //创建UI
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () => { return new DeleteSiemensPLCVariableAyncTaskPage(); };
            instance.AddObject(uiWorker);

            //创建MainWorker
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);

            instance.Run();

            // When no task lock is available, the instance is shut down and the method returns
            // without contacting the business module.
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
                    // The proxy's target is swapped to this task's logger UI for the request and
                    // set back to null before the task is stopped.
                    LoggerGUI.LoggerGUI = loggerGUI;

                    log.Debug("调用业务模块删除西门子PLC变量");
                    ServerClient.CreateRequest("/Business/PLC/Siemens/DeleteVariable", param).Success((_) =>
                    {
                        log.Debug("业务模块成功删除西门子PLC变量");
                    }).Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功删除西门子PLC变量");
                    }).Request();

                    log.Debug("删除完成");
                    LoggerGUI.LoggerGUI = null;

                    // The task reaches Stop on both outcomes, since the Error callback only writes
                    // a log entry.
                    instance.UpdateStatus("Stop");
                }
            }
        }
    }
}
