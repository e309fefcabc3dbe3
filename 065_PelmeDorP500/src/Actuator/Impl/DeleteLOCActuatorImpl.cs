/*
 * Deletes an item by its identifier string as a blocking task. A task instance holding a UI worker
 * that shows DeleteLOCTaskPage and a main worker is run first. While its lock is held, the
 * identifier is posted to the delete business endpoint through the injected event server client.
 * The task UI is the log target only during the request, and then the instance is told to stop.
 * Success and failure are only logged, and nothing is returned to the caller.
 */
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using TorvoLin;

namespace PelmeDor.P500.Actuator.Impl
{
    [AppService(Name = "DeleteLOCActuator", Type = typeof(IDeleteLOCActuator))]
    public class DeleteLOCActuatorImpl : IDeleteLOCActuator
    {
        
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        public void DeleteLOC(string param)
        {

            log.Debug("删除通道控制器...");
            ITTInstance instance = new TTInstanceImpl();

            //界面创建模块
            ITTUIWorker ui = new TTUIWorkerImpl();
            ui.OnCreateUI = () => {
                return new DeleteLOCTaskPage();
            };
            instance.AddObject(ui);

            //过程执行模块
            ITTMainWorker worker = new TTMainWorkerImpl();
            instance.AddObject(worker);

            //启动界面创建模块和过程执行模块
            instance.Run();
            //检查是否为阻塞任务
            var _lock = TTLockHelper.GetTaskLock(instance);
            // With no task lock, the instance is shut down and the delete request is never sent.
            if (_lock == null)
            {
                instance.Shutdown();
                return;
            }

            //阻塞直到任务执行完成
            lock (_lock)
            {
                //指定具体的UI用于接收日志消息
                LoggerGUI.LoggerGUI = ui.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块删除通道控制器");
                //执行业务模块
                ServerClient.CreateRequest("/Business/LOC/DeleteLOC", param)
                      .Success(_ =>
                      {
                          log.Debug("业务模块成功删除通道控制器");
                      })
                      .Error(ex =>
                      {
                          // The error is only logged, and DeleteLOC returns normally on either
                          // outcome.
                          log.Error(ex, "业务模块未能成功删除通道控制器");
                      })
                      .Request();

                //清除当前LoggerGUI
                LoggerGUI.LoggerGUI = null;

                log.Debug("删除完成");
                //关闭界面创建模块和过程执行模块
                instance.UpdateStatus("Stop");
            }
        }
    }
}
