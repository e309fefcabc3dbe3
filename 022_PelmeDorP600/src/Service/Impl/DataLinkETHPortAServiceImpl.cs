/*
 * Adds network ports to a controller device through the event server. AddPortList walks a JSON
 * array and passes each entry, with the shared ParentId parameter, to AddPort. AddPort copies the
 * known fields into a new JObject, fills in a default name, and sends it to the /ETH/AddPort
 * request. It returns the port id from the Success callback, or null, and AddPortList ignores
 * these ids.
 */
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    ///<summary>
    ///网络端口数据链路A服务-实现器
    ///</summary>
    [AppService(Type = typeof(IDataLinkETHPortAService), Name = "DataLinkETHPortAService")]
    public class DataLinkETHPortAServiceImpl : IDataLinkETHPortAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加网络端口列表
        /// </summary>
        /// <param name="addPortListParam">控制器设备ID参数,JSON格式:{"ParentId"}</param>
        /// <param name="portJArray">网络端口列表,JSON格式:[{"Name","PortType","PortTypeName","Path","IPAddress","Active","Enable","OrderNumber","Description"}]</param>
        public void AddPortList(JToken addPortListParam, JArray portJArray)
        {
            log.Debug("添加网络端口列表...");

            // A null or empty array adds nothing. Entries are sent one at a time, and a failed
            // request is only logged, so later entries still go out.
            if (portJArray != null && portJArray.Count >= 1)
            {
                foreach (var portItem in portJArray)
                {
                    AddPort(addPortListParam, portItem);
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加网络端口
        /// </summary>
        /// <param name="addPortParam">控制器设备ID参数,JSON格式:{"ParentId"}</param>
        /// <param name="portJToken">网络端口,JSON格式:{"Name","PortType","PortTypeName","Path","IPAddress","Active","Enable","OrderNumber","Description"}</param>
        public string AddPort(JToken addPortParam, JToken portJToken)
        {
            log.Debug("添加网络端口...");

            // Remains null when the request reports an error or the result is not a string.
            string portId = null;

            string parentId = addPortParam.Value<string>("ParentId");
            string portName = portJToken.Value<string>("Name");
            string portType = portJToken.Value<string>("PortType");
            string portTypeName = portJToken.Value<string>("PortTypeName");
            string path = portJToken.Value<string>("Path");
            string ipAddress = portJToken.Value<string>("IPAddress");
            // A missing Active, Enable or OrderNumber reads as false, false and 0; a value that
            // cannot convert throws before any request is made.
            bool active = portJToken.Value<bool>("Active");
            bool enable = portJToken.Value<bool>("Enable");
            int orderNumber = portJToken.Value<int>("OrderNumber");
            string description = portJToken.Value<string>("Description");

            // Example: OrderNumber 1 and PortTypeName PN give ETH1(PN). The fallback applies only
            // when Name is null or empty.
            if (string.IsNullOrEmpty(portName))
            {
                StringBuilder sbName = new StringBuilder("ETH");
                sbName.Append(orderNumber.ToString());
                sbName.Append("(");
                sbName.Append(portTypeName);
                sbName.Append(")");

                portName = sbName.ToString();
            }

            log.Debug("调用数据库模块添加网络端口");
            // Only ParentId and the fields read above are sent; any other properties of the entry
            // are not forwarded.
            JToken addPortParam2 = new JObject();
            addPortParam2["ParentId"] = parentId;
            addPortParam2["Name"] = portName;
            addPortParam2["PortType"] = portType;
            addPortParam2["PortTypeName"] = portTypeName;
            addPortParam2["Path"] = path;
            addPortParam2["IPAddress"] = ipAddress;
            addPortParam2["Active"] = active;
            addPortParam2["Enable"] = enable;
            addPortParam2["OrderNumber"] = orderNumber;
            addPortParam2["Description"] = description;
            ServerClient.CreateRequest("/ETH/AddPort", addPortParam2).Success((portIdObject) =>
            {
                log.Debug("数据库模块成功添加网络端口");
                portId = portIdObject as string;
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加网络端口");
            })
            .Request();

            log.Debug("添加完成");

            return portId;
        }
    }
}
