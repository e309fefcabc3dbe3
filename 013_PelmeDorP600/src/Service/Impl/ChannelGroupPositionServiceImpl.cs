/*
 * Fetches the free positions for a channel group from the /Position/GetFreeResourceList route. The
 * request carries the given parent id and the fixed category "ChannelGroup".
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "ChannelGroupPositionService", Type = typeof(IChannelGroupPositionService))]
    public class ChannelGroupPositionServiceImpl : IChannelGroupPositionService
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetPositionList(string param)
        {
            log.Debug("获取通道分组位置列表...");
            //位置列表
            JArray positionJArray = null;

            log.Debug("调用数据库模块获取通道分组位置列表");
            //通道分组对象数据
            JToken groupData = new JObject();
            groupData["ParentId"] = param;
            groupData["Category"] = "ChannelGroup";
            // The list is read after Request() returns. A failed call, or a reply that is not a
            // JArray, leaves positionJArray null.
            ServerClient.CreateRequest("/Position/GetFreeResourceList", groupData).Success(positionListObject =>
            {
                log.Debug("数据库模块成功获取通道分组位置列表");
                positionJArray = positionListObject as JArray;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取通道分组位置列表");
            }).Request();
            log.Debug("获取完成");

            //若存在则返回
            if (positionJArray != null && positionJArray.Count > 0)
            {
                return positionJArray;
            }

            return null;
        }
    }
}
