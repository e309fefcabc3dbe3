/*
 * Adds serial ports to a controller device through the event server. AddPortList walks a JSON
 * array and passes each entry, together with the shared ParentId parameter, to AddPort. AddPort
 * copies the known fields into a fresh JObject, fills in a default name when none is given, and
 * sends the object to the /COM/AddPort request. AddPort returns the id reported by the Success
 * callback. Request failures are only logged, so callers see them only as a null id, and
 * AddPortList discards the ids.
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
    ///串行端口数据链路A服务-实现器
    ///</summary>
    [AppService(Type = typeof(IDataLinkCOMPortAService), Name = "DataLinkCOMPortAService")]
    public class DataLinkCOMPortAServiceImpl : IDataLinkCOMPortAService
    {
        /// <summary>
        /// Event server client for the /COM/AddPort request; nothing in this class assigns it, so
        /// it must be set before AddPort runs.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加串行端口列表
        /// </summary>
        /// <param name="addPortListParam">控制器设备ID参数,JSON格式:{"ParentId"}</param>
        /// <param name="portJArray">串行端口列表,JSON格式:[{"Name","PortType","PortTypeName","Path","BaudRate","DataBit","CheckBit","StopBit","Timeout","Interval","Enable","OrderNumber","Description"}]</param>
        public void AddPortList(JToken addPortListParam, JArray portJArray)
        {
            log.Debug("添加串行端口列表");

            // A null or empty array adds nothing. Each entry is added on its own, and a failed
            // request is only logged, so later entries are still sent.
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
        /// 添加串行端口
        /// </summary>
        /// <param name="addPortParam">控制器设备ID参数,JSON格式:{"ParentId"}</param>
        /// <param name="portJToken">串行端口,JSON格式:{"Name","PortType","PortTypeName","Path","BaudRate","DataBit","CheckBit","StopBit","Timeout","Interval","Enable","OrderNumber","Description"}</param>
        /// <returns>端口ID</returns>
        public string AddPort(JToken addPortParam, JToken portJToken)
        {
            // Stays null unless the Success callback assigns it, so an error, or a result that is
            // not a string, makes the method return null.
            string portId = null;

            log.Debug("添加串行端口...");

            string parentId = addPortParam.Value<string>("ParentId");
            string portName = portJToken.Value<string>("Name");
            string portType = portJToken.Value<string>("PortType");
            string orterTypeName = portJToken.Value<string>("PortTypeName");
            string path = portJToken.Value<string>("Path");
            string baudRate = portJToken.Value<string>("BaudRate");
            string dataBit = portJToken.Value<string>("DataBit");
            string checkBit = portJToken.Value<string>("CheckBit");
            string stopBit = portJToken.Value<string>("StopBit");
            string timeout = portJToken.Value<string>("Timeout");
            string interval = portJToken.Value<string>("Interval");
            // A missing Enable reads as false and a missing OrderNumber as 0, the Newtonsoft
            // defaults for non-nullable types; a value that cannot convert throws here, before any
            // request is sent.
            bool enable = portJToken.Value<bool>("Enable");
            int orderNumber = portJToken.Value<int>("OrderNumber");
            string description = portJToken.Value<string>("Description");

            // Default name example: OrderNumber 2 and PortTypeName RS485 give COM2(RS485); a null
            // PortTypeName appends nothing, giving COM2().
            if (string.IsNullOrEmpty(portName))
            {
                StringBuilder sbName = new StringBuilder("COM");
                sbName.Append(orderNumber.ToString());
                sbName.Append("(");
                sbName.Append(orterTypeName);
                sbName.Append(")");

                portName = sbName.ToString();
            }

            log.Debug("调用数据库模块添加串行端口");
            // A new object is built instead of forwarding portJToken, so only ParentId and these
            // fields reach the database; any extra fields in the entry are dropped.
            JToken addPortParam2 = new JObject();
            addPortParam2["ParentId"] = parentId;
            addPortParam2["Name"] = portName;
            addPortParam2["PortType"] = portType;
            addPortParam2["PortTypeName"] = orterTypeName;
            addPortParam2["Path"] = path;
            addPortParam2["BaudRate"] = baudRate;
            addPortParam2["DataBit"] = dataBit;
            addPortParam2["CheckBit"] = checkBit;
            addPortParam2["StopBit"] = stopBit;
            addPortParam2["Timeout"] = timeout;
            addPortParam2["Interval"] = interval;
            addPortParam2["Enable"] = enable;
            addPortParam2["OrderNumber"] = orderNumber;
            addPortParam2["Description"] = description;
            ServerClient.CreateRequest("/COM/AddPort", addPortParam2).Success((portIdObject) =>
            {
                log.Debug("数据库模块成功添加串行端口");
                // The as cast yields null if the reported id is not a string.
                portId = portIdObject as string;
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加串行端口");
            })
            .Request();

            log.Debug("添加完成");

            return portId;
        }
    }
}
