/*
 * Adds a DP configuration template by passing the caller's JSON token to the event server while a
 * waiting dialog is shown. AddConfig builds a task with a UI worker that creates
 * ImportDPTemplateConfigAyncTaskPage and a main worker, runs it, then takes the task's lock.
 * Inside the lock it points the shared LoggerGUI proxy at the task's logger UI, sends the request,
 * detaches the proxy and sets the status to "Stop". The id is returned only if the Success
 * callback has run and given a string by the time Request returns.
 */
using System;
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using PelmeDor.Common.Actuator;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;
namespace PelmeDor.Common.Actuator.Impl
{
    [AppService(Names = new[] { "ImportDPTemplateConfigActuator" }, Types = new[] { typeof(IImportDPTemplateConfigActuator) })]
    public class ImportDPTemplateConfigActuatorImpl : IImportDPTemplateConfigActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;//日志输出

        public string AddConfig(//添加DP配置模板
            JToken param
            )
        {
            // Stays null unless the Success callback runs and its result is a string; any other
            // result type also leaves it null.
            string configId=null;

            //加载异步任务
            ITTInstance tti = new TTInstanceImpl();
            ITTUIWorker ttUIW = new TTUIWorkerImpl();
            ttUIW.OnCreateUI = () => new ImportDPTemplateConfigAyncTaskPage();
            tti.AddObject(ttUIW);
            ITTMainWorker ttmain = new TTMainWorkerImpl();
            tti.AddObject(ttmain);
            tti.Run();
            //使用阻塞模式(同步)调用任务
            object ttLock = TTLockHelper.GetTaskLock(tti);
            // With no lock the task is shut down, no request is sent and the method returns null.
            if (ttLock == null)
            {
                //确保立即清理TTI
                tti.Shutdown();
            }
            else
            {
                lock (ttLock)
                {
                    var mon = TTUIHelper.GetTaskUI<ILoggerGUI>(tti);
                    // LoggerGUI is an injected, shared proxy, so log output now goes to this
                    // task's waiting page until it is set back to null after the request.
                    LoggerGUI.LoggerGUI = mon;
                    log.Debug("调用业务模块添加DP配置模板");
                    ServerClient.CreateRequest("/Business/DP/Template/AddConfig", param)
                        .Success(delegate (object configIdObject)
                         {
                             log.Debug("调用业务模块成功添加DP配置模板");
                             configId=configIdObject as string;
                         })
                        .Error(delegate (Exception ex)
                         {
                             // Errors are only logged, not rethrown, so a failed request returns
                             // null to the caller.
                             log.Error(ex, "调用业务模块未能成功添加DP配置模板");
                         })
                     .Request();
                    LoggerGUI.LoggerGUI = null;
                    // Runs after Request returns, whether the request succeeded or reported an
                    // error.
                    tti.UpdateStatus("Stop");

                }
            }
            return configId;
        }
    }
}
