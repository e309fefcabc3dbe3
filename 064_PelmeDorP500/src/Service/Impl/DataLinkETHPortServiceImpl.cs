/*
 * Builds and sends network-port requests over the event server. AddPortList fans out to AddPort
 * for each port, UpdatePortList fans out to UpdatePort, and DeletePortList forwards a single
 * delete request. AddPort assembles a fresh JObject from the port template plus the ParentId of
 * the request, and generates a name when none is given. When IsChecked is true and an IP address
 * is present, UpdatePort also pushes that address to the public module and then to the
 * controller's database record, keyed by ParentId. No transactions are opened in this class.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;
using System.Web;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 数据链路：网络端口（Service）
    /// </summary>
    [AppService(Name = "DataLinkETHPortService", Type = typeof(IDataLinkETHPortService))]
    public class DataLinkETHPortServiceImpl : IDataLinkETHPortService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 资源：事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = default;


        /// <summary>
        /// 添加网络端口列表
        /// </summary>
        /// <param name="addPortListParam">输入参数</param>
        /// <param name="portJArray">网络端口列表</param>
        public void AddPortList(JToken addPortListParam, JArray portJArray)
        {
            log.Debug("添加网络端口列表...");

            // Each port gets its own deep copy of the shared parameter, so anything AddPort does
            // to its copy does not carry over to the next port. Earlier ports are not undone if a
            // later iteration throws.
            foreach (JToken portJToken in portJArray)
            {
                //添加网络端口
                AddPort(addPortListParam.DeepClone(), portJToken);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加网络端口
        /// </summary>
        /// <param name="addPortParam">输入参数</param>
        /// <param name="portJToken">网络端口</param>
        public void AddPort(JToken addPortParam, JToken portJToken)
        {
            log.Debug("添加网络端口...");

            // Only ParentId is taken from addPortParam; every other field comes from the port
            // template.
            string parentId = addPortParam.Value<string>("ParentId");

            string name = portJToken.Value<string>("Name");
            string portType = portJToken.Value<string>("PortType");
            string portTypeName = portJToken.Value<string>("PortTypeName");
            string path = portJToken.Value<string>("Path");
            string ipAddress = portJToken.Value<string>("IPAddress");
            string time = portJToken.Value<string>("Time");
            string intvl = portJToken.Value<string>("Intvl");
            string probes = portJToken.Value<string>("Probes");
            bool enable = portJToken.Value<bool>("Enable");
            int orderNumber = portJToken.Value<int>("OrderNumber");
            string description = portJToken.Value<string>("Description");

            bool isChecked = false;
            // IsChecked is optional in the template: when the key is absent it stays false instead
            // of being converted.
            JToken isCheckedJToken = portJToken["IsChecked"];
            if (isCheckedJToken != null)
            {
                isChecked = isCheckedJToken.Value<bool>();
            }

            // An empty or missing Name is replaced by ETH, the order number and the type name in
            // brackets. For example, OrderNumber 2 and PortTypeName LAN give ETH2(LAN). A null
            // PortTypeName appends nothing, giving ETH2().
            if (name == null || name.Length < 1)
            {
                StringBuilder nameBuilder = new StringBuilder("ETH");
                nameBuilder.Append(orderNumber.ToString());
                nameBuilder.Append("(");
                nameBuilder.Append(portTypeName);
                nameBuilder.Append(")");
                name = nameBuilder.ToString();
            }

            log.Debug("调用数据库模块添加网络端口");
            JToken addPortJToekn = new JObject();
            addPortJToekn["ParentId"] = parentId;

            addPortJToekn["Name"] = name;
            addPortJToekn["PortType"] = portType;
            addPortJToekn["PortTypeName"] = portTypeName;
            addPortJToekn["Path"] = path;
            addPortJToekn["IPAddress"] = ipAddress;
            addPortJToekn["IsChecked"] = isChecked;
            addPortJToekn["Time"] = time;
            addPortJToekn["Intvl"] = intvl;
            addPortJToekn["Probes"] = probes;
            addPortJToekn["Enable"] = enable;
            addPortJToekn["OrderNumber"] = orderNumber;
            addPortJToekn["Description"] = description;

            // A failed add is only logged, so AddPort and AddPortList carry on and return
            // normally.
            ServerClient.CreateRequest("/ETH/AddPort", addPortJToekn)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功添加网络端口");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加网络端口");
                })
                .Request();

            log.Debug("添加完成");
        }


        /// <summary>
        /// 修改网络端口列表
        /// </summary>
        /// <param name="param">输入参数</param>
        public void UpdatePortList(JArray param)
        {
            log.Debug("修改网络端口列表...");

            // Each entry is a full port object. UpdatePort reads ParentId, IPAddress and IsChecked
            // from it and sends it on unchanged.
            foreach (JToken portJToken in param)
            {
                //修改网络端口
                UpdatePort(portJToken);
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// 修改网络端口
        /// </summary>
        /// <param name="param">输入参数</param>
        public void UpdatePort(JToken param)
        {
            log.Debug("修改网络端口...");

            string parentId = param.Value<string>("ParentId");
            string ipAddress = param.Value<string>("IPAddress");
            bool iEnNeMAc = param.Value<bool>("IsChecked");

            log.Debug("调用数据库模块修改网络端口");
            // The whole input token is sent as it is, and the IP address steps below run only
            // after this request. Its Error callback throws a wrapping exception rather than
            // logging.
            ServerClient.CreateRequest("/ETH/UpdatePort1", param)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功修改网络端口");
                })
                .Error((Exception ex) =>
                {
                    throw new Exception("数据库模块未能成功修改网络端口", ex);
                })
                .Request();

            // The address is pushed out only when the port is checked and IPAddress is a non-empty
            // string. Otherwise only the port record is updated.
            if (iEnNeMAc)
            {
                //SNMP设置
                if (ipAddress != null && ipAddress.Length > 0)
                {
                    log.Debug("调用公共模块修改IP地址");
                    // The IP change goes to the public module first, as a bare string. A failure
                    // there throws, while a failure of the database step that follows is only
                    // logged.
                    ServerClient.CreateRequest("/TRSM/UpdateIPAddress", ipAddress)
                        .Success((object _) =>
                        {
                            log.Debug("成功修改控制器设备的IP地址");
                        })
                        .Error((Exception ex) =>
                        {
                            throw new Exception("无法修改控制器设备的IP地址", ex);
                        })
                        .Request();

                    //数据库设置
                    log.Debug("调用数据库模块修改控制器设备的IP地址");
                    JToken requestParamJToken = new JObject();
                    // The port's ParentId serves as the controller id for the database update.
                    requestParamJToken["CPUId"] = parentId;
                    requestParamJToken["IPAddress"] = ipAddress;
                    ServerClient.CreateRequest("/CPU/UpdateIPAddress", requestParamJToken)
                        .Success((object _) =>
                        {
                            log.Debug("数据库模块成功修改控制器设备的IP地址");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功修改控制器设备的IP地址");
                        })
                        .Request();
                }
            }

            log.Debug("修改完成");
        }


        /// <summary>
        /// 删除网络端口列表
        /// </summary>
        /// <param name="param">输入参数</param>
        public void DeletePortList(string param)
        {
            log.Debug("删除网络端口列表...");

            log.Debug("调用数据库模块删除网络端口列表");
            // The string parameter is forwarded unchanged. A failure is only logged, and the
            // method returns normally.
            ServerClient.CreateRequest("/ETH/DeletePortList", param)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功删除网络端口列表");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除网络端口列表");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
