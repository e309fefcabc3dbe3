/*
 * Runs the TSL variable export inside a task that shows a waiting dialog, then asks the business
 * route /Business/MQTT/Aliyun/TSL/ExportVariableList, served by
 * ExportAliyunMQTTTSLVariableBusinessController, to do the work. The task is started first and its
 * lock obtained. The request is made while holding that lock, with the logger proxy pointed at the
 * task's UI, and the task is then set to Stop.
 */
using System;
using System.Data.Common;
using System.Data;
using TorvoLin.Common.TATK;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using Newtonsoft.Json.Linq;
using NLog;


namespace PelmeDor.Common.Actuator.Impl
{
    [AppService(
        Name = "ExportAliyunMQTTTSLVariableActuator",
        Type = typeof(IExportAliyunMQTTTSLVariableActuator))]
    public class ExportAliyunMQTTTSLVariableActuatorImpl : IExportAliyunMQTTTSLVariableActuator
    {
        static Logger log = LogManager.GetCurrentClassLogger();
        
        [AppResource()]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;        
        
        public void ExportVariableList(JToken param) 
        {
            log.Debug("导出阿里云MQTT物模型变量列表...");

            string variableId = null;

            ITTInstance task = new TTInstanceImpl();                       
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            // The UI worker builds a fresh export dialog through this factory instead of holding
            // one up front.
            uiWorker.OnCreateUI = () => { return new ExportAliyunMQTTTSLVariableAyncTaskPage(); };
            task.AddObject(uiWorker);
            ITTMainWorker mainWorker = new TTMainWorkerImpl();                        
            task.AddObject(mainWorker);
            task.Run();
            object taskLock = TTLockHelper.GetTaskLock(task);

            // With no lock the export is never requested, and the task that was already started is
            // shut down before returning.
            if (taskLock == null)
            {
                task.Shutdown();
                return;
            }
            
            lock (taskLock) 
            {          
                // TaskUI is cast with as, so a UI that is not an ILoggerGUI leaves the proxy set
                // to null.
                LoggerGUI.LoggerGUI = uiWorker.TaskUI as ILoggerGUI;
                log.Debug("调用业务模块导出阿里云MQTT变量列表");
                ServerClient.CreateRequest("/Business/MQTT/Aliyun/TSL/ExportVariableList",param)
                    .Success(delegate(object variableIdObject) 
                    {
                        log.Debug("业务模块成功导出阿里云MQTT变量列表");
                        // A result that is not a string leaves variableId null, and the Error
                        // callback only logs.
                        variableId = variableIdObject as string;
                    })
                    .Error(delegate(Exception ex) 
                    {
                        log.Error(ex, "业务模块未能成功导出阿里云MQTT变量列表");
                    })
                    .Request();
                // The proxy is cleared before the task is stopped, undoing the assignment made
                // before the request.
                LoggerGUI.LoggerGUI = null;

                task.UpdateStatus("Stop");
                log.Debug("导出完成");
            }
        }
    }
}
