/*
 * Forwards CAN port additions and deletions to a remote module as requests on the event server
 * client. AddPortList passes each element of a JSON array to AddPort. AddPort copies a fixed set
 * of fields from one port object, fills in a name when none is given, and posts them to
 * /CAN/AddPort. DeletePortList posts its string argument unchanged to /CAN/DeletePortList. A
 * failed request is logged, not thrown, in both paths.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkCANPortService",
      Type = typeof(IDataLinkCANPortService))]
    public class DataLinkCANPortServiceImpl : IDataLinkCANPortService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set through the AppResource attribute, not in this class; every request here is sent
        /// through it.
        /// </summary>
        [AppResource] public IEventServerClient ServerClient;

        /// <summary>
        /// 添加控制器域网端口列表
        /// </summary>
        /// <param name="addPortListParam"></param>
        /// <param name="portJArray"></param>
        public void AddPortList(JToken addPortListParam, JArray portJArray)
        {
            log.Debug("添加端口列表...");
            foreach (JToken portJToken in portJArray)
            {
                // Each port gets its own deep copy of the list-level parameters, of which AddPort
                // reads only ParentId. A failed request for one port is only logged, so the loop
                // goes on to the next port.
                AddPort(addPortListParam.DeepClone(), portJToken);  
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加控制器域网端口
        /// </summary>
        /// <param name="addPortParam"></param>
        /// <param name="portJToken"></param>
        public void AddPort(JToken addPortParam, JToken portJToken)
        {
            log.Debug("添加控制器域网端口...");

            // ParentId comes from the shared parameters; every other field comes from the
            // individual port object.
            string parentId = addPortParam.Value<string>("ParentId");
            string name = portJToken.Value<string>("Name");
            string portType = portJToken.Value<string>("PortType");
            string portTypeName = portJToken.Value<string>("PortTypeName");
            string path = portJToken.Value<string>("Path");
            bool enable = portJToken.Value<bool>("Enable");
            int orderNumber = portJToken.Value<int>("OrderNumber");
            string description = portJToken.Value<string>("Description");

            // An absent or empty Name is replaced by PortTypeName followed by OrderNumber. For
            // example, "CAN" and 3 give "CAN3", and a null PortTypeName concatenates as empty,
            // giving just "3".
            if (name == null || name.Length<1)
            {
                name = portTypeName + orderNumber.ToString();
            }

            log.Debug("调用数据库模块添加控制器域网端口");
            // Builds a fresh object with only these eight fields, so other properties on the
            // incoming port object are not sent.
            Newtonsoft.Json.Linq.JToken AddPortParam = new Newtonsoft.Json.Linq.JObject();
            {
                AddPortParam["ParentId"] = parentId;
                AddPortParam["Name"] = name;
                AddPortParam["PortType"] = portType;
                AddPortParam["PortTypeName"] = portTypeName;
                AddPortParam["Path"] = path;
                AddPortParam["Enable"] = enable;
                AddPortParam["OrderNumber"] = orderNumber;
                AddPortParam["Description"] = description;
            }
            this.ServerClient.CreateRequest("/CAN/AddPort", AddPortParam)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功添加控制器域网端口");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加控制器域网端口");
                })
                .Request();
            log.Debug("添加完成");
        }

        /// <summary>
        /// 删除控制器域网端口列表
        /// </summary>
        /// <param name="param"></param>
        public void DeletePortList(string param)
        {
            log.Debug("删除控制器域网端口列表...");
            log.Debug("调用数据库模块删除控制器域网端口列表");
            // The string argument is posted as-is, with no parsing or checking here.
            this.ServerClient.CreateRequest("/CAN/DeletePortList", param)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功删除控制器域网端口列表");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除控制器域网端口列表");
                })
                .Request();
            log.Debug("删除完成");
        }
    }
}
