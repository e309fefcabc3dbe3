/*
 * Business-service wrapper that adds a custom LOC by name. AddCustomLOCByName reads ParentId and
 * Name from the incoming token and passes a new object carrying only ParentId, together with the
 * separate name, to the DataLinkCustomLOCDService resource. It returns that service's string
 * result and logs before and after.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "DataLinkCustomLOCDBusinessService", Type = typeof(IDataLinkCustomLOCDBusinessService))]
    public class DataLinkCustomLOCDBusinessServiceImpl : IDataLinkCustomLOCDBusinessService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();



        #region -------------------- 源 -------------------- 

        #region - LOCService -
        [AppResource("DataLinkCustomLOCDService")]
        public IDataLinkCustomLOCDService LOCService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public string AddCustomLOCByName(JToken param)
        {
            log.Debug("添加自定义通道控制器...");
            string output = null;
            string parentId = param.Value<string>("ParentId");
            string name = param.Value<string>("Name");
            // Any other fields of param are left out of temp; a missing ParentId or Name comes
            // through as null.
            JToken temp = new JObject();
            temp["ParentId"] = parentId;
            output = LOCService.AddCustomLOCByName(temp, name);
            log.Debug("添加完成");
            return output;
        }
        #endregion

    }

}
