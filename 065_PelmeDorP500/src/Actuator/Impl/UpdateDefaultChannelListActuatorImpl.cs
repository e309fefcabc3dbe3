/*
 * Sends a whole default channel list, given as a JSON array, to the default channel list update
 * endpoint as a blocking task. A task instance holding a UI worker that shows
 * UpdateChannelListAyncTaskPage and a main worker is run first. The request is sent only if the
 * task helper returns a lock; it goes out while that lock is held, with the task UI set as the log
 * target. Afterwards the log target is cleared and the instance is told to stop, and outcomes are
 * only logged.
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
    [AppService(Name = "UpdateDefaultChannelListActuator", Type = typeof(IUpdateDefaultChannelListActuator))]
    public class UpdateDefaultChannelListActuatorImpl : IUpdateDefaultChannelListActuator
    {
        
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        public void UpdateChannelList(JArray param)
        {

            log.Debug("修改默认通道列表...");
            ITTInstance instance = new TTInstanceImpl();

            //界面创建模块
            ITTUIWorker ui = new TTUIWorkerImpl();
            ui.OnCreateUI = () => {
                return new UpdateChannelListAyncTaskPage();
            };
            instance.AddObject(ui);

            //过程执行模块
            ITTMainWorker worker = new TTMainWorkerImpl();
            instance.AddObject(worker);

            //启动界面创建模块和过程执行模块
            instance.Run();
            //检查是否为阻塞任务
            var _lock = TTLockHelper.GetTaskLock(instance);
            // A null lock ends the call: the instance is shut down and the array is not sent.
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

                log.Debug("调用业务模块修改默认通道列表");
                //执行业务模块
                ServerClient.CreateRequest("/Business/Channel/Default/UpdateChannelList", param)
                      .Success(_ =>
                      {
                          log.Debug("业务模块成功修改默认通道列表");
                      })
                      .Error(ex =>
                      {
                          // A failure is only logged, and the method returns normally.
                          log.Error(ex, "业务模块未能成功修改默认通道列表");
                      })
                      .Request();

                //清除当前LoggerGUI
                LoggerGUI.LoggerGUI = null;

                log.Debug("修改完成");
                //关闭界面创建模块和过程执行模块
                instance.UpdateStatus("Stop");
            }
        }
    }
}
