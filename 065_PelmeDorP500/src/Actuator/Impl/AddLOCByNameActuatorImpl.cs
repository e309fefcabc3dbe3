/*
 * Adds an item by name as a blocking task. It builds a task instance holding a UI worker that
 * shows AddLOCTaskPage and a main worker, then runs it. While holding the task's lock, it sends
 * the JSON parameter to the add-by-name business endpoint through the injected event server
 * client. The task UI receives log messages only for the duration of that request, and the
 * instance is told to stop afterwards. The returned string is whatever the request succeeded with.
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
    [AppService(Name = "AddLOCByNameActuator", Type = typeof(IAddLOCByNameActuator))]
    public class AddLOCByNameActuatorImpl : IAddLOCByNameActuator
    {
        
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
        private static Logger log = LogManager.GetCurrentClassLogger();

        public string AddLOCByName(JToken param)
        {
            // Starts as null, so both the early return and a request that never reaches the
            // success callback yield null.
            var locId = null as string;
            log.Debug("根据名称添加通道控制器...");
            ITTInstance instance = new TTInstanceImpl();

            //界面创建模块
            ITTUIWorker ui = new TTUIWorkerImpl();
            ui.OnCreateUI = () =>
            {
                return new AddLOCTaskPage();
            };
            instance.AddObject(ui);

            //过程执行模块
            ITTMainWorker worker = new TTMainWorkerImpl();
            instance.AddObject(worker);

            //启动界面创建模块和过程执行模块
            instance.Run();
            //检查是否为阻塞任务
            var _lock = TTLockHelper.GetTaskLock(instance);
            // Without a task lock the request is never sent: the instance is shut down and null is
            // returned.
            if (_lock == null)
            {
                instance.Shutdown();
                return locId;
            }

            //阻塞直到任务执行完成
            lock (_lock)
            {
                //指定具体的UI用于接收日志消息
                LoggerGUI.LoggerGUI = ui.TaskUI as ILoggerGUI;

                log.Debug("调用业务模块添加通道控制器");
                //执行业务模块
                ServerClient.CreateRequest("/Business/LOC/AddLOCByName", param)
                      .Success(locIdObject =>
                      {
                          log.Debug("业务模块成功添加通道控制器");
                          // A success result that is not a string becomes null through the as
                          // cast.
                          locId = locIdObject as string;
                      })
                      .Error(ex =>
                      {
                          log.Error(ex, "业务模块未能成功添加通道控制器");
                      })
                      .Request();

                //清除当前LoggerGUI
                LoggerGUI.LoggerGUI = null;

                log.Debug("添加完成");
                //关闭界面创建模块和过程执行模块
                instance.UpdateStatus("Stop");
            }
            return locId;
        }
    }
}
