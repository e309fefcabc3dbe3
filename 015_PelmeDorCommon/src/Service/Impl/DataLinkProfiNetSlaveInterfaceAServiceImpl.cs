/*
 * Creates a PROFINET slave interface beneath a parent. It derives the interface's PN Id, name and
 * description from the parent's name and description, and sends them with the PN name to
 * "/ProfiNet/Slave/AddInterface". The Id returned through the request's Success callback is the
 * result; on failure or a non-string reply it is null and only logged.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using NLog.Fluent;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = @"DataLinkProfiNetSlaveInterfaceAService", Type = typeof(IDataLinkProfiNetSlaveInterfaceAService))]
    public class DataLinkProfiNetSlaveInterfaceAServiceImpl : IDataLinkProfiNetSlaveInterfaceAService
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加接口
        /// </summary>
        /// <param name="addInterfaceParam">父级Id，名称，描述</param>
        /// <param name="interfaceJToken">接口</param>
        /// <return>接口Id</return>
        public string AddInterface(JToken addInterfaceParam, JToken interfaceJToken)
        {
            log.Debug("添加PROFINET从站接口...");

            string interfaceId = null;
            string parentId = addInterfaceParam.Value<string>("ParentId");
            string name = addInterfaceParam.Value<string>("Name");
            string description = addInterfaceParam.Value<string>("Description");
            // The PN name keeps the default "PN-IO" only when interfaceJToken is null; a token
            // without PNName replaces the default with null.
            string pNName = @"PN-IO";
            if (interfaceJToken != null)
            {
                pNName = interfaceJToken.Value<string>("PNName");
            }
            // Example: Name "PN12" and Description "ProfiNet Slave Device(12)" give PNId
            // "PN12_Interface", Name "PN12_X" and Description "ProfiNet Slave Device(12)
            // Interface"; a missing Name or Description leaves only the suffix, such as
            // "_Interface".
            string pNId = name + @"_Interface";
            string _name = name + @"_X";
            string _description = description + @" Interface";

            log.Debug("调用数据模块添加PROFINET从站接口");
            JToken param = new JObject();
            param["ParentId"] = parentId;
            param["PNId"] = pNId;
            param["PNName"] = pNName;
            param["Name"] = _name;
            param["Description"] = _description;
            ServerClient.CreateRequest("/ProfiNet/Slave/AddInterface", param)
                .Success(interfaceIdObject =>
                {
                    log.Debug("数据模块成功添加PROFINET从站接口");
                    interfaceId = interfaceIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据模块未能成功添加PROFINET从站接口");
                })
                .Request();
            if (string.IsNullOrEmpty(interfaceId))
            {
                log.Error("无法添加PROFINET从站接口");
            }

            log.Debug("添加完成");
            return interfaceId;
        }
    }
}
