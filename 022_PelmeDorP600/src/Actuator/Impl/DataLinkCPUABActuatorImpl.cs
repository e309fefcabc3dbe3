/*
 * Adds a controller device by name while a waiting page is shown. It builds a task instance from a
 * UI worker that creates CPUAddTaskPage and a main worker, and runs it. Then, while holding the
 * task's lock, it forwards the name to /Business/CPU/AddDeviceByName. The task's logger UI is
 * attached to the shared LoggerGUI proxy only while that request runs, then detached before the
 * task is told to stop.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common.TATK;
using System;

namespace PelmeDor.P600.Actuator.Impl
{
    [AppService(Name = "DataLinkCPUABActuator", Type = typeof(IDataLinkCPUABActuator))]
    public class DataLinkCPUABActuatorImpl : IDataLinkCPUABActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public string AddDeviceByName(string param)
        {
            log.Debug("添加控制器设备...");
            string deviceId = null;
            ITTInstance ttInstance = new TTInstanceImpl();
            // 等待页面
            ITTUIWorker sUIWorker = new TTUIWorkerImpl();
            sUIWorker.OnCreateUI = () =>
            {
                return new CPUAddTaskPage();
            };
            ttInstance.AddObject(sUIWorker);
            // 后台任务
            ITTMainWorker sMainWorker = new TTMainWorkerImpl();
            ttInstance.AddObject(sMainWorker);
            ttInstance.Run();
            // With no lock for the task, no business request is made: the task is shut down and
            // null is returned.
            object mutex = TTLockHelper.GetTaskLock(ttInstance);
            if (mutex != null)
            {
                lock (mutex)
                {
                    ILoggerGUI loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(ttInstance);
                    // Sends log output to the waiting page during the request; it is cleared
                    // afterwards so later logging does not reach this task's UI.
                    LoggerGUI.LoggerGUI = loggerGUI;
                    log.Debug("调用业务模块添加控制器设备");
                    ServerClient.CreateRequest("/Business/CPU/AddDeviceByName", param).Success((deviceIdObject) =>
                    {
                        log.Debug("业务模块成功添加控制器设备");
                        deviceId = deviceIdObject as string;
                    }).Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功添加控制器设备");
                    }).Request();
                    LoggerGUI.LoggerGUI = null;
                    // Detaching the logger comes before the status change, so nothing is logged to
                    // a page that is stopping.
                    ttInstance.UpdateStatus("Stop");
                }
            }
            else
            {
                ttInstance.Shutdown();
            }
            log.Debug("添加完成");
            // Null unless the Success callback ran and its result was a string; after Error it
            // stays null.
            return deviceId;
        }
    }
}
