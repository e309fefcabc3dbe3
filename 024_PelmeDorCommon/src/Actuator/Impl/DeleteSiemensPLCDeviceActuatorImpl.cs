/*
 * Deletes a Siemens PLC device by running a progress task. A task instance with a UI worker and a
 * main worker is started, and its task lock is taken. While the lock is held, the string parameter
 * goes to the business module over the event server. A failed request is only logged, so the
 * method returns normally either way.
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
    /// COMMON_PLC_MITSUBISHI_DELETEDEVICE命令的执行器实现
    /// </summary>
    [AppService(Name = "DeleteSiemensPLCDeviceActuator", Type = typeof(IDeleteSiemensPLCDeviceActuator))]
    public class DeleteSiemensPLCDeviceActuatorImpl : IDeleteSiemensPLCDeviceActuator
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void DeleteDevice(string param)
        {
            log.Debug("删除西门子PLC设备...");

            ITTInstance instance = new TTInstanceImpl();

            //创建UI
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () => { return new DeleteSiemensPLCDeviceAyncTaskPage(); };
            instance.AddObject(uiWorker);

            //创建MainWorker
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);

            instance.Run();

            // A null lock means the task cannot be driven, so it is shut down and no delete
            // request is sent.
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
                    // The shared logger proxy points at this task's UI only until the request
                    // finishes; it is cleared before the task stops.
                    LoggerGUI.LoggerGUI = loggerGUI;

                    log.Debug("调用业务模块删除西门子PLC设备");
                    ServerClient.CreateRequest("/Business/PLC/Siemens/DeleteDevice", param).Success((_) =>
                    {
                        log.Debug("业务模块成功添加删除西门子PLC设备");
                    }).Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功删除西门子PLC设备");
                    }).Request();

                    log.Debug("删除完成");
                    LoggerGUI.LoggerGUI = null;

                    // This line runs after both the success and the error callback, because the
                    // Error handler only logs and does not throw.
                    instance.UpdateStatus("Stop");
                }
            } 
        }

    }
}
