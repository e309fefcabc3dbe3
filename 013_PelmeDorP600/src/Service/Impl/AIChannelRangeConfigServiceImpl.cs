/*
 * Builds an AI channel's range as a JSON object with string LowerLimit and UpperLimit. It forwards
 * the caller's token to the /Config/Channel/GetChannelType route and copies the two limits from
 * the reply. A failed call, a missing reply or a blank limit falls back to "0", so the result
 * always has both keys.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "AIChannelRangeConfigService", Type = typeof(IAIChannelRangeConfigService))]
    public class AIChannelRangeConfigServiceImpl : IAIChannelRangeConfigService
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetRange(JToken param)
        {
            log.Debug("获取AI通道量程...");

            //下限
            string lowerLimit = "0";
            //上限
            string upperLimit = "0";

            //量程
            JToken rangeJToken = null;

            log.Debug("调用配置模块获取通道类型");
            //通道类型
            JToken channelTypeJToken = null;
            // The reply is read only after Request() returns. If Success has not set
            // channelTypeJToken by then, or the reply is not a JToken, both limits stay "0".
            ServerClient.CreateRequest("/Config/Channel/GetChannelType", param).Success(channelTypeObject =>
            {
                log.Debug("配置模块成功获取通道类型");
                channelTypeJToken = channelTypeObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "配置模块未能成功获取通道类型");
            }).Request();
            if (channelTypeJToken != null)
            {
                lowerLimit = channelTypeJToken.Value<string>("LowerLimit");
                upperLimit = channelTypeJToken.Value<string>("UpperLimit");
            }
            //下限
            if (string.IsNullOrEmpty(lowerLimit))
            {
                lowerLimit = "0";
            }
            //上限
            if (string.IsNullOrEmpty(upperLimit))
            {
                upperLimit = "0";
            }

            //量程数据
            rangeJToken = new JObject();
            rangeJToken["LowerLimit"] = lowerLimit;
            rangeJToken["UpperLimit"] = upperLimit;
            log.Debug("获取完成");
            return rangeJToken;
        }
    }
}
