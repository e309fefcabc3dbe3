/*
 * Deletes a controller (CPU) device. It runs a task instance with a delete-CPU page and a main
 * worker, then locks on the task. While the shared logger proxy targets the task UI, it sends the
 * delete request to the business module's CPU route. Afterward it clears the proxy and marks the
 * task stopped.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;   
using Mimevan.Tools.CSS.Local;

using NLog;

using TorvoLin;  
using TorvoLin.Common.TATK; 

namespace PelmeDor.P500.Actuator.Impl {  

    [AppService(Name = "DeleteCPUActuator", Type = typeof(IDeleteCPUActuator))]
    /// <summary>
    /// 控制器设备操作模块
    /// </summary>
    public class DeleteCPUActuatorImpl : IDeleteCPUActuator { 
        
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
  
        /// <summary>
        /// param is passed straight into the request. The Success and Error callbacks only write to
        /// the log.
        /// </summary>
        public void DeleteCPU(string param) {
            log.Debug("删除控制器设备...");
            ITTInstance ins = new TTInstanceImpl();
            ITTUIWorker uiw = new TTUIWorkerImpl();
            uiw.OnCreateUI = () => new DeleteCPUTaskPage();
            ins.AddObject(uiw);   
            ITTMainWorker mw = new TTMainWorkerImpl();
            ins.AddObject(mw);
            ins.Run();    
            object lockObj = TTLockHelper.GetTaskLock(ins);
            // If GetTaskLock yields null, the started instance is shut down and the CPU is not
            // deleted.
            if (lockObj == null) { 
                ins.Shutdown();  
            } else {  
                lock (lockObj) {
                    ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(ins);
                     
                    LoggerGUI.LoggerGUI = taskUI;
                    log.Debug("调用业务模块删除控制器设备");
                     
                    ServerClient.CreateRequest("/Business/CPU/DeleteCPU", param)
                        .Success((o) => {
                            log.Debug("业务模块成功删除控制器设备");
                        })
                        .Error((ex) => {
                            log.Error(ex, "业务模块未能成功删除控制器设备");
                        })
                        .Request();

                    // The proxy is cleared before the status change so it holds no reference to
                    // this task's UI after the task stops.
                    LoggerGUI.LoggerGUI = null;
                    log.Debug("删除完成");

                    ins.UpdateStatus("Stop");
                }
            }
        }  
              
    }   
     
}
