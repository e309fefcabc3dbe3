/*
 * Adds one Mitsubishi PLC variable by running a single server call inside a task instance that has
 * its own UI page. AddVariable builds the instance from a UI worker and a main worker and starts
 * it. It then takes the task's lock and, while holding it, points the shared GUI logger proxy at
 * the task's logger view, posts the parameters to the Mitsubishi AddVariable endpoint, clears the
 * proxy and sets the task status to "Stop". It returns the identifier string that the success
 * callback stored, or null.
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
/// The AppResource fields below are filled by injection, by resource name where one is given.
/// </summary>
[AppService(Name = "AddMitsubishiPLCVariableActuator", Type = typeof(IAddMitsubishiPLCVariableActuator))]
public class AddMitsubishiPLCVariableActuatorImpl : IAddMitsubishiPLCVariableActuator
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
    /// 添加三菱PLC变量
    /// </summary>
    public string AddVariable(JToken param)
    {
        log.Debug("添加三菱PLC变量...");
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
        // The lambda only defers building the page; the page is created whenever the UI worker
        // invokes it.
        ttUIWorker.OnCreateUI = () => new AddMitsubishiPLCVariableAyncTaskPage();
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
        // With no lock there is nothing to wait on, so the instance is shut down and null is
        // returned before any server call is made.
        if (taskLock == null)
        {
            instance.Shutdown();
            return variableId;
        }
        lock (taskLock)
        {
            ILoggerGUI logger = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
            // For the length of the request, GUI log output goes to this task's logger view.
            LoggerGUI.LoggerGUI = logger;

            log.Debug("调用业务模块添加三菱PLC变量");

            ServerClient
                .CreateRequest("/Business/PLC/Mitsubishi/AddVariable", param)
                .Success(variableIdObject =>
                {
                    log.Debug("业务模块成功添加三菱PLC变量");
                    // The `as` cast yields null when the result is not a string, so a success
                    // with, say, a numeric result still leaves variableId null.
                    variableId = variableIdObject as string;
                })
                .Error(ex =>
                {
                    // The failure is only logged here and variableId stays null.
                    log.Error(ex, "业务模块未能成功添加三菱PLC变量");
                })
                .Request();

            log.Debug("添加完成");

            // The proxy is cleared so that it no longer writes into this task's view once the task
            // is stopped.
            LoggerGUI.LoggerGUI = null;

            instance.UpdateStatus("Stop");
        }

        return variableId;

    }
}
