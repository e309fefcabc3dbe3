/*
 * Creates a PROFINET slave network port by sending a parent Id, IP address and subnet mask to the
 * "/ProfiNet/Slave/ETH/AddPort" request and returning the Id that request hands back. AddPort
 * reads ParentId from the first token and the address pair from the optional second token. The
 * result arrives through the Success callback into a local that is read after Request returns, so
 * it is null when the request fails or replies with something other than a string.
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
    [AppService(Name = @"DataLinkProfiNetSlaveETHPortAService", Type = typeof(IDataLinkProfiNetSlaveETHPortAService))]
    public class DataLinkProfiNetSlaveETHPortAServiceImpl : IDataLinkProfiNetSlaveETHPortAService
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加端口
        /// </summary>
        /// <param name="addPortParam">父级Id</param>
        /// <param name="portJToken">端口</param>
        /// <return>端口Id</return>
        public string AddPort(JToken addPortParam, JToken portJToken)
        {
            log.Debug("添加PROFINET从站网络端口...");

            string portId = null;
            string parentId = addPortParam.Value<string>("ParentId");
            string iPAddress = null;
            string subNetMask = null;
            // A null portJToken still sends the request, with IPAddress and SubNetMask as null
            // values.
            if (portJToken != null)
            {
                iPAddress = portJToken.Value<string>("IPAddress");
                subNetMask = portJToken.Value<string>("SubNetMask");
            }

            log.Debug("调用数据库模块添加PROFINET从站网络端口");
            JToken param = new JObject();
            param["ParentId"] = parentId;
            param["IPAddress"] = iPAddress;
            param["SubNetMask"] = subNetMask;
            ServerClient.CreateRequest("/ProfiNet/Slave/ETH/AddPort", param)
                .Success(portIdObject =>
                {
                    log.Debug("数据库模块成功添加PROFINET从站网络端口");
                    // The `as string` cast yields null for any non-string reply, which then falls
                    // into the empty check below.
                    portId = portIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加PROFINET从站网络端口");
                })
                .Request();
            // Failure is only logged; callers get null or an empty string back and must check it
            // themselves.
            if (string.IsNullOrEmpty(portId))
            {
                log.Error("无法添加PROFINET从站网络端口");
            }

            log.Debug("添加完成");
            return portId;
        }
    }
}
