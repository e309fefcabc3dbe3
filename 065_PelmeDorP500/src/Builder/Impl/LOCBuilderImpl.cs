/*
 * Builds the full tree for each LOC under a hub. GetLOCList reads the LOC rows for a hub id from
 * '/LOC/GetLOCList'. GetLOC then refetches each LOC by Id from '/Business/LOC/GetLOC' and attaches
 * its modules from ChannelGroupBuilder as ModuleList. Through that builder each module gains its
 * channels and each channel its variables, so one call fans out into many requests.
 */
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Builder.Impl
{
    [AppService(Name = "LOCBuilder", Type = typeof(ILOCBuilder))]
    public class LOCBuilderImpl : ILOCBuilder
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ChannelGroupBuilder")]
        public IChannelGroupBuilder ModuleService;
        
        public JArray GetLOCList(string param)
        {
            log.Debug("获取通道控制器列表...");
            JArray locJArray = default(JArray);

            JArray locJArray2 = default(JArray);
            log.Debug("调用数据库模块获取通道控制器列表");
            ServerClient.CreateRequest("/LOC/GetLOCList", param)
                .Success(locListObject =>
                {
                    log.Debug("数据库模块成功获取通道控制器列表");
                    locJArray2 = locListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道控制器列表");
                })
                .Request();
            if (locJArray2 != null && locJArray2.Count > 0)
            {
                locJArray = new JArray();
                // A LOC whose business request fails comes back null and is dropped. For example,
                // three rows with one failure give two entries, and three failures give null.
                foreach (var locItem in locJArray2)
                {
                    var locJToken = GetLOC(locItem);
                    if (locJToken != null)
                    {
                        locJArray.Add(locJToken);
                    }
                }
            }

            log.Debug("获取完成");
            return locJArray != null && locJArray.Count > 0 ? locJArray : null;
        }

        public JToken GetLOC(JToken param)
        {
            log.Debug("获取通道控制器...");
            JToken locJToken = null;

            string locId = param.Value<string>("Id");
            log.Debug("调用业务模块获取通道控制器");
            // The database row is not cloned here: the record returned by the business route is
            // used instead, and only the Id is taken from the row.
            ServerClient.CreateRequest("/Business/LOC/GetLOC", locId)
                .Success(locObject =>
                {
                    log.Debug("业务模块成功获取通道控制器");
                    locJToken = locObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功获取通道控制器");
                })
                .Request();
            // Modules are looked up only for a LOC that was found, and ModuleList is set on the
            // returned token itself.
            if (locJToken != null)
            {
                var moduleJArray = ModuleService.GetModuleList(locId);
                if (moduleJArray != null && moduleJArray.Count > 0)
                {
                    locJToken["ModuleList"] = moduleJArray;
                }
            }

            log.Debug("获取完成");
            return locJToken;
        }
    }
}
