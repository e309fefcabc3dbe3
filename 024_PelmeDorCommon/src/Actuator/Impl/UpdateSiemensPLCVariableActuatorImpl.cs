/*
 * Updates one Siemens PLC variable by running a progress task. A task instance with a UI worker
 * and a main worker is started, and the task lock is held while the JSON token goes to the
 * business module's update route. The logger proxy is pointed at the task UI during the request
 * and cleared afterwards. An error reported by the request is remembered and rethrown only after
 * the task has been set to Stop.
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
    /// COMMON_PLC_MITSUBISHI_UPDATEVARIABLE命令的执行器实现
    /// </summary>
    [AppService(Name = "UpdateSiemensPLCVariableActuator", Type = typeof(IUpdateSiemensPLCVariableActuator))]
    public class UpdateSiemensPLCVariableActuatorImpl : IUpdateSiemensPLCVariableActuator
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// Sends one variable update through a progress task. A failure is logged and, once the task
        /// has stopped, thrown to the caller.
        /// </summary>
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改西门子PLC变量...");

            ITTInstance instance = new TTInstanceImpl();

            //创建UI
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () => { return new UpdateSiemensPLCVariableAyncTaskPage(); };
            instance.AddObject(uiWorker);

            //创建MainWorker
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);

            instance.Run();

            // With no lock the instance is shut down and the method returns quietly without
            // sending the update or throwing.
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
                    // Log output is sent to this task's UI until the request completes, and the
                    // proxy is cleared again before the task stops.
                    LoggerGUI.LoggerGUI = loggerGUI;

                    log.Debug("调用业务模块修改西门子PLC变量");
                    // The Error callback sets this local, and it is read after Request returns, so
                    // only an error reported by then is rethrown.
                    System.Exception failure = null;
                    ServerClient.CreateRequest("/Business/PLC/Siemens/UpdateVariable", param).Success((_) =>
                    {
                        log.Debug("业务模块成功修改西门子PLC变量");
                    }).Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功修改西门子PLC变量");
                        failure = ex;
                    }).Request();

                    log.Debug("修改完成");
                    LoggerGUI.LoggerGUI = null;

                    // Stopping first means the task ends even when the wrapped exception below
                    // propagates out of the lock.
                    instance.UpdateStatus("Stop");
                    if (failure != null)
                    {
                        throw new System.Exception("业务模块未能成功修改西门子PLC变量", failure);
                    }
                }
            }

        }
    }
}
