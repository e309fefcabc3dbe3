/*
 * Fetches serial port records from a data module through the event server client, filtered by a
 * parent id and by the fixed port type names RS485 and RS232. The constructor fills the type name
 * list once. GetPortList packs that list and the parent id into one JSON request, sends it to the
 * GetPortListByPortTypeName route, and keeps the reply only if it is a JArray.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSCOMPortConfigService", Type = typeof(IMBSCOMPortConfigService))]
    public class MBSCOMPortConfigServiceImpl : IMBSCOMPortConfigService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private List<string> PortTypeNameList = new List<string>();

        public MBSCOMPortConfigServiceImpl()
        {
            InitPortTypeNameList();
        }

        private void InitPortTypeNameList()
        {
            PortTypeNameList.Add("RS485");
            PortTypeNameList.Add("RS232");
        }

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray GetPortList(string param)
        {
            log.Debug("获取串行端口列表...");
            JArray portJArray = null;
            log.Debug("调用数据库模块获取串行端口列表");
            JToken tokenParam = new JObject();
            // The caller's string is sent unchanged as ParentId.
            tokenParam["ParentId"] = param;
            JArray typeNameArray = JArray.FromObject(PortTypeNameList);
            tokenParam["PortTypeNameList"] = typeNameArray;
            ServerClient.CreateRequest("/View/MBS/COM/GetPortListByPortTypeName", tokenParam).Success(portListObject =>
            {
                log.Debug("数据库模块成功获取串行端口列表");
                // The as cast yields null for any other token type, so a reply that is not an
                // array is handled the same way as a failed request.
                portJArray = portListObject as JArray;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取串行端口列表");
            }).Request();
            log.Debug("获取完成");
            // Callers get null for a failed request, a non-array reply or an empty list, so this
            // method never returns an empty array.
            if (portJArray != null && portJArray.Count > 0)
            {
                return portJArray;
            }
            else
            {
                return null;
            }
        }
    }
}
