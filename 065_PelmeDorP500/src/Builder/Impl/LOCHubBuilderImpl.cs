/*
 * Resolves the LOCs beneath a parent. The hub for the parent id is fetched from
 * '/LOC/GetHubByParentId', and its Id is handed to LOCBuilder, which returns the LOCs with their
 * modules, channels and variables.
 */
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Builder.Impl
{
    [AppService(Name = "LOCHubBuilder", Type = typeof(ILOCHubBuilder))]
    public class LOCHubBuilderImpl : ILOCHubBuilder
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        
        [AppResource("LOCBuilder")]
        public ILOCBuilder LOCBuilder;

        public JArray GetLOCListByParentId(string param)
        {
            log.Debug("获取通道控制器列表...");
            JArray locJArray = null;
            
            log.Debug("调用数据库模块获取通道集线器");
            JToken hubJToken = null;
            ServerClient.CreateRequest("/LOC/GetHubByParentId", param)
                .Success(hubObject =>
                {
                    log.Debug("数据库模块成功获取通道集线器");
                    hubJToken = hubObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道集线器");
                })
                .Request();
            // No hub, a failed request, or a hub with no LOCs all give null. The hub record itself
            // is not part of the result.
            if (hubJToken != null)
            {
                string hubId = hubJToken.Value<string>("Id");

                locJArray = LOCBuilder.GetLOCList(hubId);
            }

            log.Debug("获取完成");
            return locJArray != null && locJArray.Count > 0 ? locJArray : null;
        }
    }
}
