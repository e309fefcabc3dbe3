/*
 * Adds a list of Mitsubishi PLC variables through one server call run inside a task instance that
 * has its own UI page. AddVariableList puts a UI worker and a main worker into the instance,
 * starts it, and takes the task's lock. While holding the lock it routes the shared GUI logger
 * proxy to the task's logger view and posts the parameters to the Mitsubishi AddVariableList
 * endpoint. It then clears the proxy and sets the task status to "Stop". It returns the JArray
 * stored by the success callback, or null.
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
/// The AppResource fields are injected, with the named ones looked up by the names given.
/// </summary>
[AppService(Name = "AddMitsubishiPLCVariableListActuator", Type = typeof(IAddMitsubishiPLCVariableListActuator))]
public class AddMitsubishiPLCVariableListActuatorImpl : IAddMitsubishiPLCVariableListActuator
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
    /// 添加三菱PLC变量列表
    /// </summary>
    public JArray AddVariableList(JToken param)
    {
        log.Debug("添加三菱PLC设备列表...");
        // 网关产生数据变量
        JArray variableIdJArray = null;
        //============================================================
        // 任务实例
        //============================================================
        ITTInstance instance = new TTInstanceImpl();
        //============================================================
        // 创建任务的UI组件
        //============================================================
        ITTUIWorker ttUIWorker = new TTUIWorkerImpl();
        // Page construction is deferred to whenever the UI worker calls this factory.
        ttUIWorker.OnCreateUI = () => new AddMitsubishiPLCVariableListAyncTaskPage();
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
        // If no task lock is obtained, the task is shut down and null is returned without
        // contacting the server.
        if (taskLock == null)
        {
            instance.Shutdown();
            return variableIdJArray;
        }
        lock (taskLock)
        {
            ILoggerGUI logger = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
            // GUI logging is redirected into this task's view only while the request is made.
            LoggerGUI.LoggerGUI = logger;

            log.Debug("调用业务模块添加三菱PLC变量列表");

            ServerClient
                .CreateRequest("/Business/PLC/Mitsubishi/AddVariableList", param)
                .Success(variableIdListObject =>
                {
                    log.Debug("业务模块成功添加三菱PLC变量列表");
                    // Only a JArray result is kept; a JObject or a scalar passes through the `as`
                    // cast as null, so the method returns null.
                    variableIdJArray = variableIdListObject as JArray;
                })
                .Error(ex =>
                {
                    // The error is logged and not returned, so the caller sees null just as it
                    // does for a non-array result.
                    log.Error(ex, "业务模块未能成功添加三菱PLC变量列表");
                })
                .Request();

            log.Debug("添加完成");

            // The proxy is detached before the task is stopped so it does not keep pointing at
            // this task's view.
            LoggerGUI.LoggerGUI = null;

            instance.UpdateStatus("Stop");
        }

        return variableIdJArray;
    }
}
