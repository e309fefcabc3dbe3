/*
 * Deletes a ModBus slave device in the same way the CI510 delete works, but against the ModBus
 * route with its own task page. The instance is run first, then locked. The logger proxy is routed
 * to the task UI around the request, then reset, and the task status is set to Stop.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;   
using Mimevan.Tools.CSS.Local;

using NLog;

using TorvoLin;  
using TorvoLin.Common.TATK; 

namespace PelmeDor.P500.Actuator.Impl {  

    [AppService(Names = new[] { "DeleteModBusSlaveDeviceActuator" }, Types = new[] { typeof(IDeleteModBusSlaveDeviceActuator) })]
    
    /// <summary>
    /// 删除从站设备
    /// </summary>
    public class DeleteModBusSlaveDeviceActuatorImpl : IDeleteModBusSlaveDeviceActuator { 
        
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;


        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
  
        // The string param reaches the business module unchanged; the method reports no outcome to
        // its caller.
        public void DeleteDevice(string param) {
            log.Debug("删除ModBus从站设备...");
            ITTInstance ins = new TTInstanceImpl();
            ITTUIWorker uiw = new TTUIWorkerImpl();
            uiw.OnCreateUI = () => new DeleteModBusSlaveDeviceAyncTaskPage();
            ins.AddObject(uiw);   
            ITTMainWorker mw = new TTMainWorkerImpl();
            ins.AddObject(mw);
            ins.Run();    
            object lockObj = TTLockHelper.GetTaskLock(ins);
            // A null lock object ends the task through Shutdown, with no request sent.
            if (lockObj == null) { 
                ins.Shutdown();  
            } else {  
                lock (lockObj) {
                    ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(ins);

                    // The shared proxy is pointed at the task UI only between this line and the
                    // reset below.
                    LoggerGUI.LoggerGUI = taskUI;
                    log.Debug("调用业务模块删除ModBus从站设备");

                    ServerClient.CreateRequest("/Business/Slave/ModBus/DeleteDevice", param)
                        .Success((o) => {
                            log.Debug("业务模块成功删除ModBus从站设备");
                        })
                        .Error((ex) => {
                            log.Error(ex, "业务模块未能成功删除ModBus从站设备");
                        })
                        .Request();

                    LoggerGUI.LoggerGUI = null;
                    log.Debug("删除完成");

                    // Marks the task stopped as the final step inside the lock.
                    ins.UpdateStatus("Stop");
                }
            }
        }   
    }   
}
