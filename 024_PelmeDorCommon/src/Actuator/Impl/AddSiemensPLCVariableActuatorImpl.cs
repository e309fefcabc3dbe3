/*
 * Adds one Siemens PLC variable by running a single server call inside a task instance that has
 * its own UI page. AddVariable builds the instance from a UI worker and a main worker and runs it.
 * Holding the task's lock, it points the shared GUI logger proxy at the task's logger view, posts
 * the parameters to the Siemens AddVariable endpoint, clears the proxy and sets the task status to
 * "Stop". The returned string is whatever the success callback stored, or null.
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
/// The fields tagged AppResource are injected, by the given name where one is present.
/// </summary>
[AppService(Name = "AddSiemensPLCVariableActuator", Type = typeof(IAddSiemensPLCVariableActuator))]
public class AddSiemensPLCVariableActuatorImpl : IAddSiemensPLCVariableActuator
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
    /// 添加西门子PLC变量
    /// </summary>
    public string AddVariable(JToken param)
    {
        log.Debug("添加西门子PLC变量...");
        // 网关产生数据变量
        string variableId = null;
        //============================================================
        // 任务实例
        //============================================================
        ITTInstance instance = new TTInstanceImpl();
        //============================================================
        // 创建任务的UI组件
        //============================================================
        ITTUIWorker ttUIWorker = new TTUIWorkerImpl();
        // The factory is not called here; the UI worker builds the page when it needs it.
        ttUIWorker.OnCreateUI = () => new AddSiemensPLCVariableAyncTaskPage();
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
        // With no lock object the method shuts the task down and returns null; no request is sent.
        if (taskLock == null)
        {
            instance.Shutdown();
            return variableId;
        }
        lock (taskLock)
        {
            ILoggerGUI logger = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
            // The task's logger view receives GUI log output while the request runs.
            LoggerGUI.LoggerGUI = logger;

            log.Debug("调用业务模块添加西门子PLC变量");

            ServerClient
                .CreateRequest("/Business/PLC/Siemens/AddVariable", param)
                .Success(variableIdObject =>
                {
                    log.Debug("业务模块成功添加西门子PLC变量");
                    // A result that is not a string becomes null through the `as` cast, so it is
                    // treated like no result.
                    variableId = variableIdObject as string;
                })
                .Error(ex =>
                {
                    // Failure is logged only; variableId keeps its initial null.
                    log.Error(ex, "业务模块未能成功添加西门子PLC变量");
                })
                .Request();

            log.Debug("添加完成");

            // The proxy is reset so later logging is not written to a view whose task is being
            // stopped.
            LoggerGUI.LoggerGUI = null;

            // The "Stop" status is set while the lock is still held, after the request and the
            // proxy reset.
            instance.UpdateStatus("Stop");
        }

        return variableId;

    }
}
