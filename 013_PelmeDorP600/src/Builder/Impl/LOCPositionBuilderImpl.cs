/*
 * Looks up the position name of a channel controller through the resource management module. The
 * request sends the caller's ParentId and DataId with Category set to "LOC", and the reply's Name
 * is the result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Builder.Impl
{
    [AppService(Name = "LOCPositionBuilder", Type = typeof(ILOCPositionBuilder))]
    public class LOCPositionBuilderImpl : ILOCPositionBuilder
    {
        // 获取全局记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public string GetPositionName(JToken param)
        {
            log.Debug("获取通道控制器的位置名称...");

            // "0" comes back when the request fails or returns no token. A found position that
            // lacks Name yields null.
            string positionName = "0";

            // 调用资源管理模块获取通道控制器的位置
            log.Debug("调用资源管理模块获取通道控制器的位置");
            JToken positionJToken = null;
            // The clone keeps the added Category off the caller's token.
            JToken param1 = param.DeepClone();
            param1["Category"] = "LOC";
            ServerClient.CreateRequest("/Position/GetResourceByDataId", param1)
                .Success((positionObject) => {
                    log.Debug("资源管理模块成功获取通道控制器的位置");
                    positionJToken = positionObject as JToken;
                })
                .Error((ex) => {
                    log.Error(ex, "资源管理模块未能成功获取通道控制器的位置");
                })
                .Request();

            if (positionJToken != null)
            {
                positionName = positionJToken.Value<string>("Name");
            }

            log.Debug("获取完成");

            return positionName;
        }

    }

}
