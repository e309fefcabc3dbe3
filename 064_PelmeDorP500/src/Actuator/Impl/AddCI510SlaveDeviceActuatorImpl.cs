/*
 * Adds one CI510 slave device by running a task instance that has a UI worker for the add task
 * page and a main worker. After the instance starts, it takes the task's lock and points the
 * shared logger proxy at the task's UI. It then sends the request to the business module, clears
 * the proxy and marks the task stopped. The result is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;   
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using NLog;

using TorvoLin;  
using TorvoLin.Common.TATK; 

namespace PelmeDor.P500.Actuator.Impl {  
    

    /// <summary>
    /// Registered under one service name and one interface type; both public fields below are
    /// filled in by injection.
    /// </summary>
    [AppService(Names = new[] { "AddCI510SlaveDeviceActuator" }, Types = new[] { typeof(IAddCI510SlaveDeviceActuator) })]
    public class AddCI510SlaveDeviceActuatorImpl : IAddCI510SlaveDeviceActuator { 
        
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;


        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
  
        // param goes unchanged into the request. The method returns void and its callbacks only
        // log, so a caller cannot learn whether the add succeeded.
        public void AddDevice(string param) {
            log.Debug("添加CI510从站设备...");
            ITTInstance ins = new TTInstanceImpl();
            ITTUIWorker uiw = new TTUIWorkerImpl();
            uiw.OnCreateUI = () => new AddCI510SlaveDeviceAyncTaskPage();
            ins.AddObject(uiw);   
            ITTMainWorker mw = new TTMainWorkerImpl();
            ins.AddObject(mw);
            ins.Run();    
            object lockObj = TTLockHelper.GetTaskLock(ins);
            if (lockObj == null) { 
                ins.Shutdown();  
            } else {  
                lock (lockObj) {
                    ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(ins);
                     
                    LoggerGUI.LoggerGUI = taskUI;
                    log.Debug("调用业务模块添加CI510从站设备");

                    ServerClient.CreateRequest("/Business/Slave/CI510/AddDevice", param)
                        .Success((o) => {
                            log.Debug("业务模块成功添加CI510从站设备");
                        })
                        .Error((ex) => {
                            log.Error(ex, "业务模块未能成功添加CI510从站设备");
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
