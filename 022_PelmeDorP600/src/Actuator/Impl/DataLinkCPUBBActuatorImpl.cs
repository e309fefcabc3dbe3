/*
 * Deletes a controller device by running a task instance that shows a delete page. Then, while
 * holding that instance's task lock, it forwards the caller's parameter to the business module's
 * device-delete route. The shared logger proxy points at the task's UI only while that request is
 * issued.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P600.Actuator.Impl
{
    [AppService(Name = "DataLinkCPUBBActuator", Type = typeof(IDataLinkCPUBBActuator))]
    public class DataLinkCPUBBActuatorImpl : IDataLinkCPUBBActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;


        public void DeleteDevice(string param)
        {
            log.Debug("删除控制器设备...");
            ITTInstance instance = new TTInstanceImpl();

            ITTUIWorker UIWorker = new TTUIWorkerImpl();
            UIWorker.OnCreateUI = () => { return new CPUDeleteTaskPage(); };
            instance.AddObject(UIWorker);


            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);

            instance.Run();


            object taskLock = TTLockHelper.GetTaskLock(instance);
            // Without a task lock, the instance is shut down and no delete request is sent.
            if (taskLock == null)
            {
                instance.Shutdown();
            }
            else
            {
                lock (taskLock)
                {

                    ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
                    LoggerGUI.LoggerGUI = taskUI;
                    log.Debug("调用业务模块删除控制器设备");
                    ServerClient.CreateRequest("/Business/CPU/DeleteDevice", param)
                    .Success(_ => { log.Debug("调用业务模块成功删除控制器设备"); })
                .Error(ex => { log.Error(ex, "调用业务模块未能成功删除控制器设备"); })
                .Request();


                    // Clearing the proxy before the lock is released stops later output through it
                    // from reaching this task's page.
                    LoggerGUI.LoggerGUI = null;
                    instance.UpdateStatus("Stop");
                }
            }
            log.Debug("删除完成");
        }

    }

}
