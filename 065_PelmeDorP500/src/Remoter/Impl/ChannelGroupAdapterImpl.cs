/*
 * Builds module descriptions by merging caller-supplied module settings with the hardware
 * channel-group definition fetched from the event server. For each input item, GetModule requests
 * the definition by ModuleTypeName, then copies the hardware type and I/O counts, the caller's
 * position and order, and a channel list paired by index. GetModuleList collects the items that
 * resolve and returns null when none do.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using PelmeDor.P500.Service;
using TorvoLin;

namespace PelmeDor.P500.Remoter.Impl
{
    [AppService(
        Names = new string[] { "RemoteChannelGroupAdapter" },
        Types = new Type[] { typeof(IChannelGroupAdapter) }
    )]
    public class ChannelGroupAdapterImpl : IChannelGroupAdapter
    {
        [AppResource]
        public IEventServerClient ServerClient;

        // Items whose definition cannot be found are skipped; an empty input or no resolved item
        // gives null, not an empty array.
        public JArray GetModuleList(JArray param)
        {
            var result = new JArray();
            foreach (var item in param)
            {
                var moduleItem = GetModule(item);
                if (moduleItem != null)
                    result.Add(moduleItem);
            }
            if (result.Count > 0)
                return result;
            return null;
        }

        public JToken GetModule(JToken param)
        {
            JToken item = null;
            var moduleTypeName = param.Value<string>("ModuleTypeName");
            JToken hardareModuleJToken = null;
            // The result is read right after Request() returns. If the success callback has not
            // set a JToken by then, GetModule returns null.
            ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroup", moduleTypeName).Success(hardwareModuleObject =>
            {
                hardareModuleJToken = hardwareModuleObject as JToken;
            }).Error((ex) =>
            {
                throw new Exception("无法获取名称为" + moduleTypeName + "的扩展模块");
            }).Request();
            if (hardareModuleJToken != null)
            {
                item = new JObject();
                item["Category"] = hardareModuleJToken["Category"];
                item["ModuleType"] = hardareModuleJToken["ModuleType"];
                item["ModuleTypeName"] = hardareModuleJToken["ModuleTypeName"];
                item["PositionName"] = param["PositionName"];
                item["DOCount"] = hardareModuleJToken["DOCount"];
                item["DICount"] = hardareModuleJToken["DICount"];
                item["AOCount"] = hardareModuleJToken["AOCount"];
                item["AICount"] = hardareModuleJToken["AICount"];
                item["OrderNumber"] = param["OrderNumber"];
                // Channels are built only when both the input and the hardware definition have a
                // non-empty ChannelList; otherwise the item has no ChannelList key.
                var rcjNewArray = param["ChannelList"] as JArray;
                if (rcjNewArray != null && rcjNewArray.Count > 0)
                {
                    var rcjOldArray = hardareModuleJToken["ChannelList"] as JArray;
                    if (rcjOldArray != null && rcjOldArray.Count > 0)
                    {
                        // Channels are paired by position up to the shorter list. Example: 8 input
                        // channels against 6 hardware channels give 6, and the last 2 inputs are
                        // dropped.
                        var channelCount = rcjNewArray.Count;
                        if (rcjOldArray.Count < channelCount)
                            channelCount = rcjOldArray.Count;
                        var channelArray = new JArray();
                        for (var i = 0; i < channelCount; i++)
                        {
                            var channelType = new JObject();
                            var rIoConfigItem = rcjNewArray[i];
                            var rChannelConfigItem = rcjOldArray[i];
                            // Name, DataType, OPC and OrderNumber come from the hardware
                            // definition, while ChannelType, WaveFilter and the limits come from
                            // the caller's settings.
                            channelType["Name"] = rChannelConfigItem["Name"];
                            channelType["DataType"] = rChannelConfigItem["DataType"];
                            channelType["ChannelType"] = rIoConfigItem["ChannelType"];
                            channelType["OPC"] = rChannelConfigItem["OPC"];
                            channelType["WaveFilter"] = rIoConfigItem["WaveFilter"];
                            channelType["LowerLimit"] = rIoConfigItem["LowerLimit"];
                            channelType["UpperLimit"] = rIoConfigItem["UpperLimit"];
                            channelType["OrderNumber"] = rChannelConfigItem["OrderNumber"];
                            channelArray.Add(channelType);
                        }
                        if (channelArray.Count > 0)
                        {
                            item["ChannelList"] = channelArray;
                        }
                    }
                }
            }
            return item;
        }
    }
}
