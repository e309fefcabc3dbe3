/*
 * Registers a ProfiNet controller's ports with the database module, one "/ProfiNet/CPU/AddPort"
 * request per port. AddPortList gives each entry of a port array its position as OrderNumber and
 * passes it to AddPort along with the shared parameter that carries the parent id. AddPort builds
 * a new request object from a fixed set of port fields, derives a description from the order
 * number when none is given, and returns the id string that the success callback delivers, or
 * null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet控制器设备端口数据关联A服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetCPUPortAService", Type = typeof(IDataLinkProfiNetCPUPortAService))]
    public class DataLinkProfiNetCPUPortAServiceImpl : IDataLinkProfiNetCPUPortAService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加端口列表
        /// </summary>
        /// <param name="addPortListParam">参数</param>
        /// <param name="portJArray">端口JSON数组</param>
        public void AddPortList(JToken addPortListParam, JArray portJArray)
        {
            log.Debug("添加PROFINET控制器设备端口列表...");

            // A null or empty array sends no request; only the start and end debug lines are
            // written.
            if (!(portJArray is null) && portJArray.Count >= 1)
            {
                int count = 0;

                foreach (JToken portJToken in portJArray)
                {
                    // The number is written into the caller's token before AddPort reads it back,
                    // so the first port gets 0 and its default description ends in " 0".
                    portJToken["OrderNumber"] = count;
                    
                    // The returned port id is discarded, so one failed port does not stop the rest
                    // of the list from being sent.
                    AddPort(addPortListParam, portJToken);

                    count++;
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加端口
        /// </summary>
        /// <param name="addPortParam">参数</param>
        /// <param name="portJToken">端口JSON</param>
        public string AddPort(JToken addPortParam, JToken portJToken)
        {
            log.Debug("添加PROFINET控制器设备端口...");
            string portId = null;
            // The parent id is taken from the shared parameter, so all ports in one list hang
            // under the same parent.
            string parentId = addPortParam.Value<string>("ParentId");
            string portNumber = portJToken.Value<string>("PortNumber");
            string transmissionRate = portJToken.Value<string>("TransmissionRate");
            bool monitor = portJToken.Value<bool>("Monitor");
            bool enableAutonegotiation = portJToken.Value<bool>("EnableAutonegotiation");
            string name = portJToken.Value<string>("Name");
            // OrderNumber feeds both the request and the default description, so a port given
            // OrderNumber 2 with no description becomes "ProfiNet CPU Port 2".
            int orderNumber = portJToken.Value<int>("OrderNumber");
            string description = portJToken.Value<string>("Description");
            if (string.IsNullOrEmpty(description))
            {
                description = "ProfiNet CPU Port " + orderNumber;
            }

            log.Debug("调用数据库模块添加PROFINET控制器设备端口");
            JToken param2 = new JObject();
            param2["ParentId"] = parentId;
            param2["PortNumber"] = portNumber;
            param2["TransmissionRate"] = transmissionRate;
            param2["Monitor"] = monitor;
            param2["EnableAutonegotiation"] = enableAutonegotiation;
            param2["Name"] = name;
            param2["OrderNumber"] = orderNumber;
            param2["Description"] = description;

            // portId stays null unless the Success callback sets it before Request returns, or if
            // the result is not a string; no error is logged in that case.
            ServerClient.CreateRequest("/ProfiNet/CPU/AddPort", param2)
                .Success(portIdObject =>
                {
                    log.Debug("数据库模块成功添加PROFINET控制器设备端口");
                    portId = portIdObject as string;
                })
                .Error(ex => log.Error(ex, "数据库模块未能成功添加PROFINET控制器设备端口"))
                .Request();

            log.Debug("添加完成");
            return portId;
        }
    }
}
