/*
 * Sends a batch update of default MQTT variables inside a UI task. The instance gets a UI worker
 * creating UpdateDefaultMQTTVariableListTaskPage plus a main worker, is started, and then asks
 * TTLockHelper for its task lock. When that returns null, the instance is shut down and no request
 * is made. With the lock held, the LoggerGUI proxy is pointed at the page, the JArray is posted to
 * the business endpoint, the proxy is cleared, and the task is marked Stop.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common;
using PelmeDor.Common.Actuator;
using PelmeDor.Common.Entity;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// The container registers this class under this name and interface and injects the three
    /// AppResource fields. They are null if it is created directly.
    /// </summary>
    [AppService(Name = "UpdateDefaultMQTTVariableListActuator", Type = typeof(IUpdateDefaultMQTTVariableListActuator))]
    public class UpdateDefaultMQTTVariableListActuatorImpl : IUpdateDefaultMQTTVariableListActuator
    {
        static Logger log = LogManager.GetCurrentClassLogger();
        

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        //修改默认MQTT变量列表
        public void UpdateVariableList(JArray param)
        {
            log.Debug("修改默认MQTT变量列表...");

            //初始化架构
            ITTInstance instance = new TTInstanceImpl();
            ITTUIWorker taskUIWorker = new TTUIWorkerImpl()
            {
                OnCreateUI = () => new UpdateDefaultMQTTVariableListTaskPage()
            };
            instance.AddObject(taskUIWorker);
            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            instance.AddObject(taskMainWorker);

            //启动用户界面
            instance.Run();

            //检查任务锁状态，如果获取锁成功，执行以下操作
            object _lock = TTLockHelper.GetTaskLock(instance);
            if (_lock == null) { instance.Shutdown(); return; } //如果获取锁失败，关闭程序并退出方法

            lock (_lock)
            {
                //任务节点设置
                LoggerGUI.LoggerGUI = taskUIWorker.TaskUI as ILoggerGUI;

                //修改
                log.Debug("调用业务模块修改默认MQTT变量列表");

                // Both callbacks only write to the log, so callers learn nothing of failure from
                // this method.
                ServerClient.CreateRequest("/Business/MQTT/Default/UpdateVariableList", param)
                .Success((_) => { log.Debug("业务模块成功修改默认MQTT变量列表"); })
                .Error((ex) => { log.Error(ex, "业务模块未能成功修改默认MQTT变量列表"); })
                .Request();

                //释放LoggerGUI
                LoggerGUI.LoggerGUI = null;

                //停止任务
                instance.UpdateStatus("Stop");

                log.Debug("修改完成");
            }
        }
    }
}
