/*
 * Adds a remote controller device from a JSON description while CPUAddTaskPage is shown as a
 * waiting page. The task runs with a UI worker and a main worker. Under the task's lock, the JSON
 * goes unchanged to /Business/CPU/AddRemoteDevice. For just that call, the page's logger UI is
 * placed in the shared LoggerGUI proxy, and the task is set to "Stop" afterwards.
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
    [AppService(Name = "DataLinkCPUACActuator", Type = typeof(IDataLinkCPUACActuator))]
    public class DataLinkCPUACActuatorImpl : IDataLinkCPUACActuator
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public string AddRemoteDevice(JToken param)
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
            // A null lock skips the request entirely, shuts the task down and leaves the result
            // null.
            object mutex = TTLockHelper.GetTaskLock(ttInstance);
            if (mutex != null)
            {
                lock (mutex)
                {
                    ILoggerGUI loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(ttInstance);
                    // The proxy is shared and injected, so it must be reset to null below;
                    // otherwise it would keep pointing at this finished page.
                    LoggerGUI.LoggerGUI = loggerGUI;
                    log.Debug("调用业务模块添加控制器设备");
                    ServerClient.CreateRequest("/Business/CPU/AddRemoteDevice", param).Success((deviceIdObject) =>
                    {
                        log.Debug("业务模块成功添加控制器设备");
                        // The id is kept only if the result is a string; any other type gives
                        // null.
                        deviceId = deviceIdObject as string;
                    }).Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功添加控制器设备");
                    }).Request();
                    LoggerGUI.LoggerGUI = null;
                    ttInstance.UpdateStatus("Stop");
                }
            }
            else
            {
                ttInstance.Shutdown();
            }
            log.Debug("添加完成");
            // Returns the id assigned by the Success callback, or null if the request failed or no
            // lock was obtained.
            return deviceId;
        }
    }
}
