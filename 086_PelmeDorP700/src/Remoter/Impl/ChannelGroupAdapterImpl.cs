/*
 * Turns module descriptions read from a remote device into full module records. Each module type
 * is looked up by name on the event server, and the hardware definition returned is merged with
 * the remote values. GetModuleList runs GetModule over every entry and keeps only the modules that
 * resolved.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using PelmeDor.P700.Remoter;

namespace PelmeDor.P700.Remoter.Impl
{
    /// <summary>
    /// 远程信息适配器实现
    /// </summary>
    [AppService(Names = new String[] { "RemoteChannelGroupAdapter" }, Types = new Type[] { typeof(IChannelGroupAdapter) })]
    public class ChannelGroupAdapterImpl : IChannelGroupAdapter
    {
        /// <summary>
        /// 注册服务
        /// </summary>
        [AppResource] public IEventServerClient ServerClient;

        /// <summary>
        /// 获取远程通道组列表
        /// </summary>
        /// <param name="param">远程通道组列表</param>
        /// <returns></returns>
        public JArray GetModuleList(JArray param)
        {
            // Entries that GetModule cannot resolve are skipped. An empty result comes back as
            // null rather than an empty array, so callers test for null.
            JArray retVal = new JArray();

            foreach (JToken remoteModuleJToken in param)
            {
                var jModuleObj = GetModule(remoteModuleJToken);
                if (null != jModuleObj)
                {
                    retVal.Add(jModuleObj);
                }
            }
            if (retVal.Count > 0)
            {
                return retVal;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取远程通道组
        /// </summary>
        /// <param name="param">远程通道组</param>
        /// <returns></returns>
        public JToken GetModule(JToken param)
        {
            JToken retVal = null;

            var moduleTypeName = param.Value<String>("ModuleTypeName");

            JToken hardareModuleJToken = null;
            // A blocking request by module type name: on success the response becomes the hardware
            // definition, while the Error callback throws an exception naming the type instead of
            // returning null.
            ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroupByName", moduleTypeName)
             .Success(hardwareModuleObject => hardareModuleJToken = hardwareModuleObject as JToken)
             .Error(ex =>
             {
                 throw new Exception("无法获取名称为" + moduleTypeName + "的扩展模块");
             }).Request();

            // If no definition came back, null is returned. Category, type and I/O counts come
            // from the hardware definition; PositionName and OrderNumber come from the remote
            // entry.
            if (null != hardareModuleJToken)
            {
                retVal = new JObject();
                retVal["Category"] = hardareModuleJToken["Category"];
                retVal["ModuleType"] = hardareModuleJToken["ModuleType"];
                retVal["ModuleTypeName"] = hardareModuleJToken["ModuleTypeName"];
                retVal["PositionName"] = param["PositionName"];
                retVal["DOCount"] = hardareModuleJToken["DOCount"];
                retVal["DICount"] = hardareModuleJToken["DICount"];
                retVal["AOCount"] = hardareModuleJToken["AOCount"];
                retVal["AICount"] = hardareModuleJToken["AICount"];
                retVal["OrderNumber"] = param["OrderNumber"];

                var channelListObj = param["ChannelList"] as JArray;
                if (null != channelListObj && channelListObj.Count > 0)
                {
                    var hardareModuleChannelListObj = hardareModuleJToken["ChannelList"] as JArray;
                    if (null != hardareModuleChannelListObj && hardareModuleChannelListObj.Count > 0)
                    {
                        // Channels are paired by index, only up to the shorter list. For example,
                        // 8 remote channels and 6 hardware channels give 6 merged channels, and
                        // the last 2 remote channels are dropped.
                        var minCount = channelListObj.Count;

                        if (hardareModuleChannelListObj.Count < minCount)
                        {
                            minCount = hardareModuleChannelListObj.Count;
                        }

                        var channel_jarray = new JArray();
                        for (var i = 0; i < minCount; ++i)
                        {
                            JToken channel_jtoken = new JObject();
                            var basic_chanel_info = channelListObj[i];

                            var specific_channel_info = hardareModuleChannelListObj[i];
                            // Name, DataType, OPC and OrderNumber come from the hardware channel;
                            // ChannelType, WaveFilter and both limits come from the remote channel
                            // at the same index.
                            channel_jtoken["Name"] = specific_channel_info["Name"];
                            channel_jtoken["DataType"] = specific_channel_info["DataType"];
                            channel_jtoken["ChannelType"] = basic_chanel_info["ChannelType"];
                            channel_jtoken["OPC"] = specific_channel_info["OPC"];
                            channel_jtoken["WaveFilter"] = basic_chanel_info["WaveFilter"];
                            channel_jtoken["LowerLimit"] = basic_chanel_info["LowerLimit"];
                            channel_jtoken["UpperLimit"] = basic_chanel_info["UpperLimit"];
                            channel_jtoken["OrderNumber"] = specific_channel_info["OrderNumber"];
                            channel_jarray.Add(channel_jtoken);
                        }

                        // ChannelList is set only when at least one channel was merged; otherwise
                        // the key is absent from the record.
                        if (channel_jarray.Count > 0)
                        {
                            retVal["ChannelList"] = channel_jarray;
                        }
                    }
                }
            }
            return retVal;
        }

    }
}
