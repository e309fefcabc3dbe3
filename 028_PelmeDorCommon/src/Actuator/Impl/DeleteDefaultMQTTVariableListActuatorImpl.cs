/*
 * Runs a batch delete of default MQTT variables as a UI task. A TTInstanceImpl gets a UI worker
 * that creates DeleteDefaultMQTTVariableListTaskPage and a main worker, and is started before its
 * task lock is taken. If no lock is returned, the instance is shut down and nothing is sent. Under
 * the lock, the shared LoggerGUI proxy points at the task page, the JArray goes to the business
 * endpoint through the event-server client, the proxy is cleared, and the task status becomes
 * Stop.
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
    /// Registered with the app container under this name and interface. The public fields below
    /// come from AppResource injection, so they stay null if the class is built by hand.
    /// </summary>
    [AppService(Name = "DeleteDefaultMQTTVariableListActuator", Type = typeof(IDeleteDefaultMQTTVariableListActuator))]
    public class DeleteDefaultMQTTVariableListActuatorImpl : IDeleteDefaultMQTTVariableListActuator
    {
        static Logger log = LogManager.GetCurrentClassLogger();
        

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        //删除默认MQTT变量列表
        public void DeleteVariableList(JArray param)
        {
            log.Debug("删除默认MQTT变量列表...");

            //初始化架构
            ITTInstance instance = new TTInstanceImpl();
            ITTUIWorker taskUIWorker = new TTUIWorkerImpl()
            {
                OnCreateUI = () => new DeleteDefaultMQTTVariableListTaskPage()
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

                //删除
                log.Debug("调用业务模块删除默认MQTT变量列表");

                // The outcome is only logged, and DeleteVariableList returns nothing either way.
                ServerClient.CreateRequest("/Business/MQTT/Default/DeleteVariableList", param)
                .Success((_) => { log.Debug("业务模块成功删除默认MQTT变量列表"); })
                .Error((ex) => { log.Error(ex, "业务模块未能成功删除默认MQTT变量列表"); })
                .Request();

                //释放LoggerGUI
                LoggerGUI.LoggerGUI = null;

                //停止任务
                instance.UpdateStatus("Stop");

                log.Debug("删除完成");
            }
        }
    }
}
