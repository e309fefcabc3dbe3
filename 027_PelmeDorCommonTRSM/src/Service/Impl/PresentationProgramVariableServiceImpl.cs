/*
 * Fetches the program instance variable list through the transport service, making sure that call
 * runs on the GUI thread recorded in GUIStack. When called from another thread, it marshals the
 * call with Control.Invoke on RootGUI, which waits for the delegate to finish, so the captured
 * result is already set when it is read. On the GUI thread itself it calls straight through.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.TRSM.Service.Impl
{

    [AppService(Name = "PresentationProgramVariableService", Type = typeof(IPresentationProgramVariableService))]
    public class PresentationProgramVariableServiceImpl : IPresentationProgramVariableService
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

        [AppResource("TransportProgramVariableService")]
        public ITransportProgramVariableService VariableService;

        public JArray GetVariableList()
        {

            log.Debug("获取程序实例的变量列表...");

            //变量列表
            JArray variableJArray = null;

            // The check relies on GUIStack.GUIThreadId holding the managed id of the thread that
            // owns RootGUI, since Invoke is what moves the call onto that thread.
            int guiThreadId = Thread.CurrentThread.ManagedThreadId;

            //如果不是GUI线程
            if (guiThreadId != GUIStack.GUIThreadId)
            {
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

            // A null list and an empty list both come back as null, so callers have a single value
            // meaning nothing was found.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                return variableJArray;
            }
            else
            {
                return null;
            }

        }

        private void Free(object param)
        {
            if (Marshal.IsComObject(param)) Marshal.ReleaseComObject(param);
        }

    }

}
