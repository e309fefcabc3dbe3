/*
 * Adds a channel controller by name. The ParentId from the request is copied into a new object and
 * passed, with the name as a separate argument, to the LOC service, and the id that service
 * returns is handed back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl {
    [AppService(Name = "DataLinkLOCBusinessService", Type = typeof(IDataLinkLOCBusinessService))]
    public class DataLinkLOCBusinessServiceImpl : IDataLinkLOCBusinessService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkLOCEService")]
        public IDataLinkLOCEService LOCService;

        public string AddLOCByName(JToken param) {
            log.Debug("添加通道控制器...");
            string locId = null;  // 控制器标识(方法返回值)
            string parentId = param.Value<string>("ParentId");  // 父节点标识
            string name = param.Value<string>("Name");  // 控制器名称

            // Only ParentId is copied, so any other fields in param do not reach the service.
            JToken paramData = new JObject();
            paramData["ParentId"] = parentId;
            locId = this.LOCService.AddLOCByName(paramData, name);

            log.Debug("添加完成");
            return locId;
        }
    }
}
