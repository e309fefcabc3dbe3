/*
 * Fetches the POU variable list from the data-link service on the GUI thread recorded in GUIStack.
 * From any other thread it marshals the call through a blocking Control.Invoke on RootGUI, and on
 * the GUI thread it calls directly. It then folds an empty list into null.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.TRSM.Service.Impl
{

    [AppService(Name = "TransportPOUVariableService", Type = typeof(ITransportPOUVariableService))]
    public class TransportPOUVariableServiceImpl : ITransportPOUVariableService
    {

        /**
         * 日志对象
         */
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * MULTIPROG的GUI消息队列
         */
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("DataLinkPOUVariableService")]
        public IDataLinkPOUVariableService VariableService;

        public JArray GetVariableList()
        {

            log.Debug("获取POU变量列表...");

            //变量列表
            JArray variableJArray = null;

            int guiThreadId = Thread.CurrentThread.ManagedThreadId;

            //如果不是GUI线程
            if (guiThreadId != GUIStack.GUIThreadId)
            {
                // Invoke waits for the delegate to finish, so variableJArray is assigned before
                // the check below reads it. An exception thrown inside the delegate surfaces from
                // Invoke on this thread.
                GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                {
                    variableJArray = VariableService.GetVariableList();
                    
                }));
            }
            //否则就是GUI线程直接操作
            else
            {
                variableJArray = VariableService.GetVariableList();
            }

            log.Debug("获取完成");

            if(variableJArray != null && variableJArray.Count > 0)
            {
                return variableJArray;
            }
            else
            {
                return null;
            }

        }

    }

}
