using System;
using System.IO;
using System.Text;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;

using Newtonsoft.Json.Linq;
using NLog;

using PelmeDor.P500.XML;
using PelmeDor.P500.Service;
using PelmeDor.Common.CALVOMEX;
using TorvoLin;

namespace PelmeDor.P500.Builder.Impl {
    [AppBean(
        Name = "CPUDecompiler",
        Type = typeof(ICPUDecompiler)
    )]
    public class CPUDecompilerImpl : ICPUDecompiler
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        //===== 共有 =====

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("CPUXmlReader")]
        public ICPUXmlReader CPUXmlReader;

        [AppResource("DataLinkCPUAService")]
        public IDataLinkCPUAService CPUService;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("GUITask")]
        public IGUITask GUITask;

        [AppResource("ResourcePath")]
        public String ResourcePath;

        /// <summary>
        /// Its ServiceEnable flag is switched off around the database add and switched back on
        /// afterwards.
        /// </summary>
        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration CALVOMEXConfiguration;

        public void Decompile() {
            log.Debug("开始反编译...");

            string resourcePath = ResourcePath;
            if (resourcePath != null) {
                string configurationFile = Path.Combine(
                    resourcePath, "truboot.xml"
                );
                if (File.Exists(configurationFile)) {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(configurationFile);

                    XmlNode cpuConfigurationNode = doc.DocumentElement;
                    // The token returned here is the input to AddCPU, and later it is also the
                    // source of the LOCList used to name the groups to delete.
                    JToken deviceJToken = CPUXmlReader.ToView(cpuConfigurationNode);

                    if (deviceJToken != null) {
                        string deviceId = null;

                        // 禁止生成MBS2内存
                        CALVOMEXConfiguration.ServiceEnable = false;

                        // The add runs with ServiceEnable off. The catch logs the exception
                        // instead of rethrowing it, so after a failed add control still reaches
                        // the line that turns the flag back on.
                        SqlSession.BeginTransaction();
                        try {
                            // 添加解编译设备
                            deviceId = CPUService.AddCPU(deviceJToken);
                            SqlSession.Commit();
                        }
                        catch (Exception ex) {
                            // Clearing the id on failure stops the delayed group cleanup below
                            // from being queued.
                            deviceId = null;
                            SqlSession.Rollback();

                            log.Error(ex, "反编译失败");
                        }

                        // 允许生成MBS2内存
                        CALVOMEXConfiguration.ServiceEnable = true;

                        // A null or empty id from AddCPU also counts as failure here, so no
                        // follow-up work is scheduled.
                        if (!String.IsNullOrEmpty(deviceId)) {
                            // 延迟1秒，之后更新变量分组
                            GUITask.DelayTask(() => {
                                // 尝试删除一下没有Axx_前缀的老版本分组，因为老代码会把分组保存在变量表中
                                if (deviceJToken != null) {
                                    // The position i of each LOCList entry gives its area prefix:
                                    // the first entry is "LOC0", the second "LOC1", and so on.
                                    JArray mpList = deviceJToken["LOCList"] as JArray; // MP列表
                                    if (mpList != null && mpList.Count > 0) {
                                        for (int i = 0; i < mpList.Count; i++) {
                                            string mpMemoryArea = "LOC";
                                            mpMemoryArea += i.ToString();

                                            JArray pouList = mpList[i]["ModuleList"] as JArray; // POU列表
                                            foreach (JToken pouJToken in pouList) {
                                                string pouModuleType = pouJToken.Value<String>("ModuleTypeName");
                                                // OrderNumber counts from 0 in the view while group
                                                // names count from 1, so the number is incremented
                                                // below.
                                                int pouModuleInstance = pouJToken.Value<int>("OrderNumber");

                                                pouModuleInstance++; // 0 base to 1 base

                                                StringBuilder sb = new StringBuilder(mpMemoryArea);
                                                sb.Append("_");
                                                sb.Append(pouModuleType);
                                                sb.Append("_");
                                                sb.Append(pouModuleInstance.ToString());
                                                // Worked example: at LOCList index 2, a module with
                                                // ModuleTypeName "Main" and OrderNumber 0 gives the
                                                // group name "LOC2_Main_1".
                                                String groupName = sb.ToString();

                                                log.Debug("尝试删除一下没有Axx_前缀的老程序的全局变量分组");
                                                JToken paramJToken = new JObject();
                                                paramJToken["GroupName"] = groupName;
                                                // Each delete is sent on its own and its result is
                                                // only logged. A failure for one group does not stop
                                                // the loop or the refresh that follows.
                                                ServerClient
                                                    .CreateRequest("/Global2/DeleteGroup", paramJToken)
                                                    .Success((_ => {
                                                        log.Debug("成功删除MutilProg的全局变量表中的变量分组：" + groupName);
                                                    }))
                                                    .Error((ex => {
                                                        log.Error(ex, "未能成功删除MutilProg的全局变量表中的变量分组：" + groupName);
                                                    }))
                                                    .Request();
                                            }
                                        }
                                    }
                                }

                                log.Debug("调用全局变量管理模块刷新全局变量列表");
                                // The refresh is requested once, after all the delete requests
                                // have been sent, whether or not any of them succeeded.
                                ServerClient
                                    .CreateRequest("/CALVOMEX/RefreshVariableList", null)
                                    .Success((_ => {
                                        log.Debug("全局变量管理模块成功刷新全局变量列表");
                                    }))
                                    .Error((ex => {
                                        log.Error(ex, "全局变量管理模块未能成功刷新全局变量列表");
                                    }))
                                    .Request();
                            }, 1000);
                        }
                    }
                }
            }

            log.Debug("反编译完成");
        }
    }
}
