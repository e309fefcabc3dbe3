/*
 * Updates one Mitsubishi PLC variable through a single server call run inside a task instance that
 * has its own UI page. UpdateVariable builds the instance from a UI worker and a main worker and
 * starts it. Holding the task's lock, it points the shared GUI logger proxy at the task's view,
 * posts the parameters to the Mitsubishi UpdateVariable endpoint, clears the proxy and sets the
 * task status to "Stop". The method is void, so the outcome appears only in the log.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl;

/// <summary>
/// AppResource fields are filled by injection, by name where a name is given.
/// </summary>
[AppService(Name = "UpdateMitsubishiPLCVariableActuator", Type = typeof(IUpdateMitsubishiPLCVariableActuator))]
public class UpdateMitsubishiPLCVariableActuatorImpl : IUpdateMitsubishiPLCVariableActuator
{
    /// <summary>
    /// HTTP客户端（内部自加载和注入）
    /// </summary>
    [AppResource]
    public IEventServerClient ServerClient;
    /// <summary>
    /// GUI栈
    /// </summary>
    [AppResource("GUIStack")]
    public IGUIStack GUIStack;
    /// <summary>
    /// GUI日志模式
    /// </summary>
    [AppResource("LoggerGUI")]
    public ILoggerGUIProxy LoggerGUI;

    /// <summary>
    /// 日志模式
    /// </summary>
    private static Logger log = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// 修改三菱PLC变量
    /// </summary>
    public void UpdateVariable(JToken param)
    {
        log.Debug("修改三菱PLC变量...");
        //============================================================
        // 任务实例
        //============================================================
        ITTInstance instance = new TTInstanceImpl();
        //============================================================
        // 创建任务的UI组件
        //============================================================
        ITTUIWorker ttUIWorker = new TTUIWorkerImpl();
        // The page is created only when the UI worker invokes this factory.
        ttUIWorker.OnCreateUI = () => new UpdateMitsubishiPLCVariableAyncTaskPage();
        instance.AddObject(ttUIWorker);
        //============================================================
        // 创建任务的逻辑执行过程，缺省线程执行
        //============================================================
        ITTMainWorker mainWorker = new TTMainWorkerImpl();
        instance.AddObject(mainWorker);
        //============================================================
        // 执行任务
        //============================================================
        instance.Run();
        //============================================================
        // 等待完成
        //============================================================
        object taskLock = TTLockHelper.GetTaskLock(instance);
        // A missing lock shuts the task down and returns early, so no update request is sent.
        if (taskLock == null)
        {
            instance.Shutdown();
            return;
        }
        lock (taskLock)
        {
            ILoggerGUI logger = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
            // While the lock is held, GUI log output goes to this task's logger view.
            LoggerGUI.LoggerGUI = logger;

            log.Debug("调用业务模块修改三菱PLC变量");

            ServerClient
                .CreateRequest("/Business/PLC/Mitsubishi/UpdateVariable", param)
                .Success(_ =>
                {
                    log.Debug("业务模块成功修改三菱PLC变量");
                })
                .Error(ex =>
                {
                    // The update failure is logged and is not reported through a return value.
                    log.Error(ex, "业务模块未能成功修改三菱PLC变量");
                })
                .Request();

            log.Debug("修改完成");

            // The proxy is detached before the stop status is set, so it no longer targets this
            // task.
            LoggerGUI.LoggerGUI = null;

            instance.UpdateStatus("Stop");
        }
    }
}
