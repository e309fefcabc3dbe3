/*
 * Updates a CI510 slave device. It creates a task instance with an update page and a main worker
 * and starts it. Under the task's lock it routes the logger proxy to the task UI and posts the
 * JSON update to the business module. It then clears the proxy and sets the task to Stop.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;   
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using NLog;

using TorvoLin;  
using TorvoLin.Common.TATK; 

namespace PelmeDor.P500.Actuator.Impl {  
 
    [AppService(Names = new[] { "UpdateCI510SlaveDeviceActuator" }, Types = new[] { typeof(IUpdateCI510SlaveDeviceActuator) })]
    
    /// <summary>
    /// 修改从站设备
    /// </summary>
    public class UpdateCI510SlaveDeviceActuatorImpl : IUpdateCI510SlaveDeviceActuator { 
        
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;


        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
  
        // param is a JToken and is passed whole to CreateRequest; its shape is not checked here.
        public void UpdateDevice(JToken param) {
            log.Debug("修改CI510从站设备...");
            ITTInstance ins = new TTInstanceImpl();
            ITTUIWorker uiw = new TTUIWorkerImpl();
            uiw.OnCreateUI = () => new UpdateCI510SlaveDeviceAyncTaskPage();
            ins.AddObject(uiw);   
            ITTMainWorker mw = new TTMainWorkerImpl();
            ins.AddObject(mw);
            ins.Run();    
            object lockObj = TTLockHelper.GetTaskLock(ins);
            // When no lock is available, the task is shut down and no update request is sent.
            if (lockObj == null) { 
                ins.Shutdown();  
            } else {  
                lock (lockObj) {
                    ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(ins);

                    // The proxy is a shared injected object, so it is reassigned here and set to
                    // null again below, within the same lock.
                    LoggerGUI.LoggerGUI = taskUI;
                    log.Debug("调用业务模块修改CI510从站设备");

                    ServerClient.CreateRequest("/Business/Slave/CI510/UpdateDevice", param)
                        .Success((o) => {
                            log.Debug("业务模块成功修改CI510从站设备");
                        })
                        .Error((ex) => {
                            log.Error(ex, "业务模块未能成功修改CI510从站设备");
                        })
                        .Request();

                    LoggerGUI.LoggerGUI = null;
                    log.Debug("修改完成");

                    // The status update comes after the proxy is cleared; it only runs on the
                    // locked path.
                    ins.UpdateStatus("Stop");
                }
            }
        }   
    }   
}
