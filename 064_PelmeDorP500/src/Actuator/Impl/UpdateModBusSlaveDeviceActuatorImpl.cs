/*
 * Updates a ModBus slave device with the same task sequence as the CI510 update: start a task
 * instance with an update page and a main worker, then lock on it. While the lock is held it lends
 * the task UI to the logger proxy, sends the JSON update to the ModBus route, resets the proxy and
 * stops the task.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;   
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using NLog;

using TorvoLin;  
using TorvoLin.Common.TATK; 

namespace PelmeDor.P500.Actuator.Impl {  
 
    [AppService(Names = new[] { "UpdateModBusSlaveDeviceActuator" }, Types = new[] { typeof(IUpdateModBusSlaveDeviceActuator) })]
    
    /// <summary>
    /// 修改从站设备
    /// </summary>
    public class UpdateModBusSlaveDeviceActuatorImpl : IUpdateModBusSlaveDeviceActuator { 
        
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;


        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
  
        // The JToken param is forwarded whole. Success and failure are only written to the log,
        // and the caller receives nothing.
        public void UpdateDevice(JToken param) {
            log.Debug("修改ModBus从站设备...");
            ITTInstance ins = new TTInstanceImpl();
            ITTUIWorker uiw = new TTUIWorkerImpl();
            uiw.OnCreateUI = () => new UpdateModBusSlaveDeviceAyncTaskPage();
            ins.AddObject(uiw);   
            ITTMainWorker mw = new TTMainWorkerImpl();
            ins.AddObject(mw);
            ins.Run();    
            object lockObj = TTLockHelper.GetTaskLock(ins);
            // A missing task lock shuts the instance down, and the update is never sent.
            if (lockObj == null) { 
                ins.Shutdown();  
            } else {  
                lock (lockObj) {
                    ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(ins);

                    // Routes the shared logger proxy to this task's UI until the reset below.
                    LoggerGUI.LoggerGUI = taskUI;
                    log.Debug("调用业务模块修改ModBus从站设备");

                    ServerClient.CreateRequest("/Business/Slave/ModBus/UpdateDevice", param)
                        .Success((o) => {
                            log.Debug("业务模块成功修改ModBus从站设备");
                        })
                        .Error((ex) => {
                            log.Error(ex, "业务模块未能成功修改ModBus从站设备");
                        })
                        .Request();

                    LoggerGUI.LoggerGUI = null;
                    log.Debug("修改完成");

                    // Final step under the lock: the task is marked stopped after the proxy is
                    // cleared.
                    ins.UpdateStatus("Stop");
                }
            }
        }   
    }   
}
