/*
 * Adds IO to a CI510 slave through its own task instance, using the same sequence as the device
 * actuators. It starts UI and main workers, takes the task lock and routes the logger proxy to the
 * task UI. It then sends the JSON request to the business module and resets the proxy before
 * stopping the task.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;   
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using NLog;

using TorvoLin;  
using TorvoLin.Common.TATK; 

namespace PelmeDor.P500.Actuator.Impl {  

    [AppService(Names = new[] { "AddCI510SlaveIOActuator" }, Types = new[] { typeof(IAddCI510SlaveIOActuator) })]
    public class AddCI510SlaveIOActuatorImpl : IAddCI510SlaveIOActuator { 
        
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;


        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
  
        // param is a JToken here rather than a string and is handed to CreateRequest as it is.
        public void AddIO(JToken param) {
            log.Debug("添加CI510从站IO...");
            ITTInstance ins = new TTInstanceImpl();
            ITTUIWorker uiw = new TTUIWorkerImpl();
            uiw.OnCreateUI = () => new AddCI510SlaveIOAyncTaskPage();
            ins.AddObject(uiw);   
            ITTMainWorker mw = new TTMainWorkerImpl();
            ins.AddObject(mw);
            ins.Run();    
            object lockObj = TTLockHelper.GetTaskLock(ins);
            // A null lock means the instance is shut down at once and no request is sent.
            if (lockObj == null) { 
                ins.Shutdown();  
            } else {  
                lock (lockObj) {
                    ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(ins);

                    // The proxy is shared through injection, so it is set back to null before the
                    // task is stopped and does not keep pointing at this task's UI.
                    LoggerGUI.LoggerGUI = taskUI;
                    log.Debug("调用业务模块添加CI510从站IO");

                    ServerClient.CreateRequest("/Business/Slave/CI510/AddIO", param)
                        .Success((o) => {
                            log.Debug("业务模块成功添加CI510从站IO");
                        })
                        .Error((ex) => {
                            log.Error(ex, "业务模块未能成功添加CI510从站IO");
                        })
                        .Request();

                    LoggerGUI.LoggerGUI = null;
                    log.Debug("添加完成");

                    ins.UpdateStatus("Stop");
                }
            }
        }   
    }   
}
