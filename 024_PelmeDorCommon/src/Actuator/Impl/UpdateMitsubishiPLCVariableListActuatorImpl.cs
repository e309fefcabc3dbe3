/*
 * Updates a list of Mitsubishi PLC variables through one server call run inside a task instance
 * that has its own UI page. UpdateVariableList adds a UI worker and a main worker to the instance,
 * runs it and takes the task's lock. Inside the lock it routes the shared GUI logger proxy to the
 * task's view and posts the JArray parameter to the Mitsubishi UpdateVariableList endpoint. It
 * then clears the proxy and sets the task status to "Stop". The method is void, so the result is
 * visible only in the log.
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
/// The AppResource fields are supplied by injection, the named ones looked up by name.
/// </summary>
[AppService(Name = "UpdateMitsubishiPLCVariableListActuator", Type = typeof(IUpdateMitsubishiPLCVariableListActuator))]
public class UpdateMitsubishiPLCVariableListActuatorImpl : IUpdateMitsubishiPLCVariableListActuator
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
    /// 修改三菱PLC变量列表
    /// </summary>
    public void UpdateVariableList(JArray param)
    {
        log.Debug("修改三菱PLC变量列表...");
        //============================================================
        // 任务实例
        //============================================================
        ITTInstance instance = new TTInstanceImpl();
        //============================================================
        // 创建任务的UI组件
        //============================================================
        ITTUIWorker ttUIWorker = new TTUIWorkerImpl();
        // This lambda defers page creation until the UI worker calls it.
        ttUIWorker.OnCreateUI = () => new UpdateMitsubishiPLCVariableListAyncTaskPage();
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
        // With no lock the task is shut down and the method returns before the list is sent.
        if (taskLock == null)
        {
            instance.Shutdown();
            return;
        }
        lock (taskLock)
        {
            ILoggerGUI logger = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
            // GUI logging goes to this task's view for as long as the request runs.
            LoggerGUI.LoggerGUI = logger;

            log.Debug("调用业务模块修改三菱PLC变量列表");

            ServerClient
                .CreateRequest("/Business/PLC/Mitsubishi/UpdateVariableList", param)
                .Success(_ =>
                {
                    log.Debug("业务模块成功修改三菱PLC变量列表");
                })
                .Error(ex =>
                {
                    // Failure is logged, and the void return leaves the caller unaware of it.
                    log.Error(ex, "业务模块未能成功修改三菱PLC变量列表");
                })
                .Request();

            log.Debug("修改完成");

            // The proxy is reset so it stops pointing at this task's view before the task is
            // stopped.
            LoggerGUI.LoggerGUI = null;

            instance.UpdateStatus("Stop");
        }
    }
}
