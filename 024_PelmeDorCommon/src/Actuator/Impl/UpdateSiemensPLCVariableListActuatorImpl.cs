/*
 * Updates a list of Siemens PLC variables through a progress task. The JSON array is posted
 * unchanged to the business module under the task lock. The logger proxy is bound to the task UI
 * while the request runs. Unlike the single-variable update, an error here is only logged and
 * never thrown to the caller.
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
    /// COMMON_PLC_MITSUBISHI_UPDATEVARIABLELIST命令的执行器实现
    /// </summary>
    [AppService(Name = "UpdateSiemensPLCVariableListActuator", Type = typeof(IUpdateSiemensPLCVariableListActuator))]
    public class UpdateSiemensPLCVariableListActuatorImpl : IUpdateSiemensPLCVariableListActuator
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void UpdateVariableList(JArray param)
        {
            log.Debug("修改西门子PLC变量列表...");

            ITTInstance instance = new TTInstanceImpl();

            //创建UI
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () => { return new UpdateSiemensPLCVariableListAyncTaskPage(); };
            instance.AddObject(uiWorker);

            //创建MainWorker
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);

            instance.Run();

            // A missing lock shuts the task down, and the method returns without sending any
            // update.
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
                    // The proxy is bound to this task's logger UI only for the request and is
                    // unbound before the task stops.
                    LoggerGUI.LoggerGUI = loggerGUI;

                    log.Debug("调用业务模块修改西门子PLC变量列表");
                    ServerClient.CreateRequest("/Business/PLC/Siemens/UpdateVariableList", param).Success((_) =>
                    {
                        log.Debug("业务模块成功修改西门子PLC变量列表");
                    })  .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功修改西门子PLC变量列表");
                    }).Request();

                    log.Debug("修改完成");
                    LoggerGUI.LoggerGUI = null;

                    // Stop follows both callbacks alike, since the Error callback only logs the
                    // failure.
                    instance.UpdateStatus("Stop");
                }
            } 
        }
    }
}
