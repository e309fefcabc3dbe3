/*
 * Imports the controller configuration from truboot.xml in the resource directory. The XML root is
 * turned into a device JSON view, which is stored through the CPU service in one database
 * transaction. The background variable-writing service is switched off around that transaction and
 * back on afterwards, whether the store committed or rolled back. After a successful store, a
 * refresh of the global variable list is queued on the GUI stack with a delay.
 */
using System;
using System.IO;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.CALVOMEX;
using PelmeDor.P600.Service;
using PelmeDor.P600.XML;
using TorvoLin;

namespace PelmeDor.P600.Builder.Impl
{
    [AppBean(Name = "TCPUDC", Type = typeof(ITCPUDC))]
    public class TCPUDCImpl : ITCPUDC
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("CPUXmlReader")]
        public ICPUXmlReader DeviceXmlReader;

        [AppResource("DataLinkCPUAAService")]
        public IDataLinkCPUAAService CPUService;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("GUIStack")]
        public global::TorvoLin.IGUIStack GUIStack;

        [AppResource("ResourcePath")]
        public string ResourcePath;

        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration CALVOMEXConfiguration;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void Decompile()
        {
            log.Debug("开始反编译...");
            string resourcePath = ResourcePath;
            // An empty resource path or a missing file ends the import with only the start and end
            // log lines.
            if (!string.IsNullOrEmpty(resourcePath))
            {
                string trubootPath = Path.Combine(resourcePath, "truboot.xml");
                if (File.Exists(trubootPath))
                {
                    XmlDocument document = new XmlDocument();
                    document.Load(trubootPath);
                    XmlNode trubootNode = document.DocumentElement;
                    // A null view from the XML reader also stops the import before any database
                    // work.
                    JToken deviceJToken = DeviceXmlReader.ToView(trubootNode);
                    if (deviceJToken != null)
                    {
                        string deviceId = null;
                        // 停止写入变量的守护Task
                        CALVOMEXConfiguration.ServiceEnable = false;
                        // The writer service was disabled just before this, so it cannot write
                        // variables while the device rows are being replaced.
                        SqlSession.BeginTransaction();
                        try
                        {
                            // Commit sits inside the try, so a failing commit is rolled back and
                            // logged the same way as a failing AddDevice.
                            deviceId = CPUService.AddDevice(deviceJToken);
                            SqlSession.Commit();
                        }
                        catch (Exception ex)
                        {
                            // Cleared because AddDevice may have returned an id before Commit
                            // threw; a rolled-back import must not schedule the refresh.
                            deviceId = null;
                            SqlSession.Rollback();
                            log.Error(ex, "反编译失败");
                        }
                        // 开启写入变量的守护Task
                        CALVOMEXConfiguration.ServiceEnable = true;
                        // The refresh runs only when AddDevice returned a non-empty id and the
                        // commit succeeded.
                        if (!string.IsNullOrEmpty(deviceId))
                        {
                            // The delayed task, queued with 1000 as its delay, only logs the
                            // outcome of the refresh request.
                            GUIStack.AddDelayTask(() =>
                            {
                                log.Debug("调用全局变量模块刷新全局变量表");
                                ServerClient.CreateRequest("/CALVOMEX/RefreshVariableList", null).Success((_) =>
                                {
                                    log.Debug("全局变量模块成功刷新全局变量表");
                                }).Error((ex) =>
                                {
                                    log.Error(ex, "全局变量模块未能成功刷新全局变量表");
                                }).Request();
                            }, 1000);
                        }
                    }
                }
            }
            log.Debug("反编译完成");
        }
    }
}
