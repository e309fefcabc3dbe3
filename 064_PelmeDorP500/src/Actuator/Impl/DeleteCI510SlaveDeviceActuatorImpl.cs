/*
 * Deletes a CI510 slave device. It builds a task instance with a delete task page and a main
 * worker and runs it. Inside the task lock it lends the task UI to the shared logger proxy, calls
 * the business module's delete route, and then clears the proxy and sets the task status to Stop.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;   
using Mimevan.Tools.CSS.Local;

using NLog;

using TorvoLin;  
using TorvoLin.Common.TATK; 

namespace PelmeDor.P500.Actuator.Impl {  

    [AppService(Names = new[] { "DeleteCI510SlaveDeviceActuator" }, Types = new[] { typeof(IDeleteCI510SlaveDeviceActuator) })]
    
    /// <summary>
    /// 删除从站设备
    /// </summary>
    public class DeleteCI510SlaveDeviceActuatorImpl : IDeleteCI510SlaveDeviceActuator { 
        
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;


        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
  
        // param is forwarded untouched as the delete request body.
        public void DeleteDevice(string param) {
            log.Debug("删除CI510从站设备...");
            ITTInstance ins = new TTInstanceImpl();
            ITTUIWorker uiw = new TTUIWorkerImpl();
            uiw.OnCreateUI = () => new DeleteCI510SlaveDeviceAyncTaskPage();
            ins.AddObject(uiw);   
            ITTMainWorker mw = new TTMainWorkerImpl();
            ins.AddObject(mw);
            ins.Run();    
            object lockObj = TTLockHelper.GetTaskLock(ins);
            // Without a lock the task is shut down and the delete is skipped. Nothing tells the
            // caller this happened.
            if (lockObj == null) { 
                ins.Shutdown();  
            } else {  
                // The proxy assignment, the request and the stop all happen under one lock, so
                // another holder of the same lock object cannot interleave its own proxy change.
                lock (lockObj) {
                    ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(ins);

                    LoggerGUI.LoggerGUI = taskUI;
                    log.Debug("调用业务模块删除CI510从站设备");

                    ServerClient.CreateRequest("/Business/Slave/CI510/DeleteDevice", param)
                        .Success((o) => {
                            log.Debug("业务模块成功删除CI510从站设备");
                        })
                        .Error((ex) => {
                            log.Error(ex, "业务模块未能成功删除CI510从站设备");
                        })
                        .Request();

                    LoggerGUI.LoggerGUI = null;
                    log.Debug("删除完成");

                    // Stop is set only on the locked path; the unlocked path uses Shutdown
                    // instead.
                    ins.UpdateStatus("Stop");
                }
            }
        }   
    }   
}
