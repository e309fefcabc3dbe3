/*
 * Renames the interface under a parent. It derives the interface's PN Id, name and description
 * from the parent's name and description and sends them with ParentId to
 * "/ProfiNet/Slave/UpdateInterfaceByParentId". The derivation matches AddInterface, so for the
 * same parent name and description an interface gets the same values it would have been created
 * with. Errors are only logged.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using NLog.Fluent;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = @"TransportProfiNetSlaveInterfaceService", Type = typeof(ITransportProfiNetSlaveInterfaceService))]
    public class TransportProfiNetSlaveInterfaceServiceImpl : ITransportProfiNetSlaveInterfaceService
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通过父级Id修改接口
        /// </summary>
        /// <param name="param">父级Id，父级名称，父级描述</param>
        public void UpdateInterfaceByParentId(JToken param)
        {
            log.Debug("修改PROFINET从站接口...");

            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            // Example: ParentName "PN05" and ParentDescription "ProfiNet Slave Device(5)" give
            // PNId "PN05_Interface", Name "PN05_X" and Description "ProfiNet Slave Device(5)
            // Interface"; missing keys leave only the suffixes.
            string pNId = parentName + @"_Interface";
            string name = parentName + @"_X";
            string description = parentDescription + @" Interface";

            log.Debug("调用数据库模块修改PROFINET从站接口");
            // Unlike AddInterface, no PNName is sent with this request.
            JToken param1 = new JObject();
            param1["ParentId"] = parentId;
            param1["PNId"] = pNId;
            param1["Name"] = name;
            param1["Description"] = description;
            ServerClient.CreateRequest("/ProfiNet/Slave/UpdateInterfaceByParentId", param1)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改PROFINET从站接口");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET从站接口");
                })
                .Request();

            log.Debug("修改完成");
        }
    }
}
