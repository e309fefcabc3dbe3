/*
 * Passes the data type list from the data-link service to callers, making sure that service's call
 * happens on the GUI thread that GUIStack names. Empty results come back as null. Dispose disposes
 * the data-link service as well as dropping it.
 */
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using TorvoLin;
using static TorvoLin.TAppManager;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.Common.TRSM.Service.Impl
{
    [AppUI(Name = "TransportTRSMDataTypeService", Type = typeof(ITransportTRSMDataTypeService))]
    public class TransportTRSMDataTypeServiceImpl : ITransportTRSMDataTypeService, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("DataLinkTRSMDataTypeService")]
        public IDataLinkTRSMDataTypeService DataTypeService;

        public JArray GetDataTypeList()
        {
            log.Debug("获取数据类型列表...");
            JArray dataTypeJArray = null;
            Int32 current_thread_id = Thread.CurrentThread.ManagedThreadId;
            // SYRITIALib calls must run on the GUI thread; from any other thread the call is
            // marshalled synchronously with Invoke, which blocks until it finishes.
            if (current_thread_id != GUIStack.GUIThreadId)
            {
                GUIStack.RootGUI.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    // The lambda assigns the captured local on the GUI thread. Invoke returns only
                    // after that, so the read below sees the result.
                    dataTypeJArray = DataTypeService.GetDataTypeList();
                }));
            }
            else
            {
                dataTypeJArray = DataTypeService.GetDataTypeList();
            }
            log.Debug("获取完成");
            // An empty array becomes null, matching the data-link service's own rule.
            if (dataTypeJArray != null && dataTypeJArray.Count > 0)
            {
                return dataTypeJArray;
            }
            else {
                return null;
            }
        }

        public void Dispose()
        {
            GUIStack = null;
            if (DataTypeService != null)
            {
                DataTypeService.Dispose();
                DataTypeService = null;
            }
        }
    }
}
