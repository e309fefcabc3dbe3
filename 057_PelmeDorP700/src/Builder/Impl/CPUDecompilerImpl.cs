/*
 * Builds a CPU entry from truboot.xml in the resource folder and then refreshes the global
 * variable list in the background. It copies the DP template files and parses the XML root into a
 * JToken through the CPU XML reader. It then adds the CPU inside a SQL transaction while the
 * CALVOMEX service flag is switched off. Only when a non-empty CPU instance id comes back does it
 * show a Loading overlay over the root GUI, send /CALVOMEX/RefreshVariableList on a background
 * task, and close the overlay in a continuation. The method returns without waiting for that
 * background work.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using PelmeDor.Common.Builder;
using PelmeDor.Common.CALVOMEX;
using PelmeDor.P700.Actuator;
using PelmeDor.P700.Service;
using PelmeDor.P700.XML;
using TorvoLin;
using Pages = PelmeDor.P700.Modules.Actuator.Pages;

namespace PelmeDor.P700.Builder.Impl
{
    [AppBean(
        Names = new string[] { "CPUDecompiler" },
        Types = new Type[] { typeof(ICPUDecompiler) })]
    public class CPUDecompilerImpl : ICPUDecompiler
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DPTemplateConfigDecompiler")]
        public IDPTemplateConfigDecompiler DPTemplateConfigDecompiler;
        [AppResource("CPUXmlReader")]
        public ICPUXmlReader DeviceXmlReader;
        [AppResource("DataLinkCPUAService")]
        public IDataLinkCPUAService CPUService;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("GUITask")]
        public IGUITask GUITask;
        [AppResource("ResourcePath")]
        public string ResourcePath;
        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration CALVOMEXConfiguration;

        public void Decompile()
        {
            System.Diagnostics.Debug.WriteLine("消息：开始反编译...");
            // 根据启动参数，获取资源文件夹路径;
            string resourcePath = this.ResourcePath;
            // A null resource path or a missing truboot.xml makes the method do nothing except
            // write the start and end debug messages.
            if (resourcePath != null)
            {
                string filePath = Path.Combine(resourcePath, "truboot.xml");
                if (File.Exists(filePath))
                {
                    // 复制DP模板文件到工程目录下;
                    DPTemplateConfigDecompiler.CopyTemplateFileList();
                    // 读取XML数据到Entity;
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(filePath);
                    XmlNode xmlNode = xmlDocument.DocumentElement;
                    JToken entity = DeviceXmlReader.ToView(xmlNode);
                    // 创建工程;
                    if (entity != null)
                    {
                        string cpuInstanceId = null;
                        // The flag is turned back on after either the commit or the rollback,
                        // since the catch swallows the exception.
                        CALVOMEXConfiguration.ServiceEnable = false;
                        SqlSession.BeginTransaction();
                        try
                        {
                            cpuInstanceId = CPUService.AddCPU(entity);
                            SqlSession.Commit();
                        }
                        catch (Exception ex)
                        {
                            // Clearing the id on failure is what keeps the overlay and the refresh
                            // from running after a rolled-back add.
                            cpuInstanceId = null;
                            SqlSession.Rollback();
                            log.Error(ex, "反编译失败");
                        }
                        CALVOMEXConfiguration.ServiceEnable = true;
                        if (!string.IsNullOrEmpty(cpuInstanceId))
                        {
                            Task<Pages.Loading> task = null;
                            CancellationTokenSource cts = null;
                            cts = new CancellationTokenSource();
                            // Constructing the overlay disables the root GUI, which stays disabled
                            // until Close runs in the continuation.
                            Pages.Loading loadingPage = new Pages.Loading(GUIStack.RootGUI);
                            loadingPage.Start();
                            task = Task.Factory.StartNew(() =>
                            {
                                Action action = () =>
                                {
                                    // 用于解决可能存在的，刷新时异常问题;
                                    Thread.Sleep(1000);
                                    log.Debug("调用全局变量管理模块刷新全局变量列表");
                                    ServerClient.CreateRequest("/CALVOMEX/RefreshVariableList", null)
                                        .Success(_ =>
                                        {
                                            log.Debug("全局变量管理模块成功刷新全局变量列表");
                                        })
                                        .Error(ex =>
                                        {
                                            log.Error(ex, "全局变量管理模块未能成功刷新全局变量列表");
                                        })
                                        .Request();
                                };
                                action.Invoke();
                                // The page is passed out as the task result so that the
                                // continuation can reach it through t.Result.
                                return loadingPage;
                            }, cts.Token);
                            task.ContinueWith((t) =>
                            {
                                t.Result.Close();
                            }, TaskContinuationOptions.AttachedToParent);
                        }
                    }
                }
            }
            System.Diagnostics.Debug.WriteLine("消息：反编译完成");
        }
    }
}
