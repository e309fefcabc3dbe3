/*
 * Looks up the free expansion module positions under a given parent with one request to the
 * database module and returns the resulting array. GetPositionList reads positionJArray after
 * Request() returns, so its result depends on the Success callback having run by then. A failed
 * request is only logged, which leaves the value null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 通道组位置服务接口的实现
    /// </summary>
    [AppService(Names = new string[] { "ChannelGroupPositionService" }, Types = new Type[] { typeof(IChannelGroupPositionService) })]
    public class ChannelGroupPositionServiceImpl : IChannelGroupPositionService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 数据库模块客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <see cref="IChannelGroupPositionService.GetPositionList"/>
        public JArray GetPositionList(string param)
        {
            log.Debug("获取扩展模块位置列表...");
            // 调用数据库模块查询扩展模块的位置
            JArray positionJArray = null;
            log.Debug("调用数据库模块获取扩展模块位置列表");
            JToken positionParam = new JObject();
            // param is sent as-is as ParentId. The category is fixed to IOModule, the same
            // category used for the 15 module positions that DataLinkLOCServiceImpl.AddIOC
            // creates.
            positionParam["ParentId"] = param;
            positionParam["Category"] = "IOModule";
            ServerClient.CreateRequest("/Position/GetFreeResourceList", positionParam)
            .Success((positionListObject) =>
            {
                log.Debug("数据库模块成功获取扩展模块位置列表");
                positionJArray = positionListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取扩展模块位置列表");
            }).Request();

            log.Debug("获取完成");
            // Null is returned when the request failed, when the response was not an array, and
            // when the array is empty, so callers get a single case for "no free position".
            if (positionJArray != null && positionJArray.Count > 0)
            {
                return positionJArray;
            }
            else
            {
                return null;
            }
        }
    }
}
