/*
 * Finds the system-variable group in two steps. It first reads the controller device through
 * CPUHelper, then asks /System/Variable/GetGroupByParentId for the group whose parent is that
 * controller's Id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationSystemVariableGroupAService", Type = typeof(IPresentationSystemVariableGroupAService))]
    public class PresentationSystemVariableGroupAServiceImpl : IPresentationSystemVariableGroupAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkSystemVariableGroupCPUHelper")]
        public IDataLinkSystemVariableGroupCPUHelper CPUHelper;

        /// <summary>
        /// Returns null if either the controller or the group cannot be read. The Presentation B
        /// and Session B services check for this null and skip their work when they get it.
        /// </summary>
        public JToken GetGroup()
        {
            log.Debug("获取系统变量分组...");
            JToken groupJToken = null;
            JToken cpuJToken = CPUHelper.GetCPU();
            if (cpuJToken == null)
            {
                log.Error("无法获取控制器设备...");
            }
            else
            {
                string cpuId = cpuJToken.Value<string>("Id");
                log.Debug("调用数据库模块获取系统变量分组");
                // This is the same lookup DeleteGroupByParentId uses, here with the controller Id
                // as the parent.
                ServerClient.CreateRequest("/System/Variable/GetGroupByParentId", cpuId).Success((groupObject) =>
                {
                    log.Debug("数据库模块成功获取系统变量分组");
                    groupJToken = groupObject as JToken;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取系统变量分组");
                }).Request();
            }
            log.Debug("获取完成");
            return groupJToken;
        }
    }
}
