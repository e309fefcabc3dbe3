/*
 * Builds the full description of one non-DX channel group from its database record. GetGroup
 * deep-copies the record and adds a position name from the position builder. It then asks the
 * memory builder for an input or output address, chosen by the group's category, and attaches the
 * channel list from the channel builder. Every helper lookup is keyed by the group's Id and
 * ParentId, which are passed on as DataId and ParentId.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Builder.Impl
{
    [AppService(Name = "ChannelGroupBuilder", Type = typeof(IChannelGroupBuilder))]
    public class ChannelGroupBuilderImpl : IChannelGroupBuilder
    {
        // 获取全局记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ChannelGroupPositionBuilder")]
        public IChannelGroupPositionBuilder PositionBuilder;

        [AppResource("ChannelGroupMemoryBuilder")]
        public IChannelGroupMemoryBuilder MemoryBuilder;

        [AppResource("ChannelBuilder")]
        public IChannelBuilder ChannelBuilder;

        public JToken GetGroup(JToken param)
        {
            log.Debug("获取通道分组...");

            // All additions go onto the copy, so the caller's token is left unchanged. Fields
            // already on the record, such as OrderNumber set by the proxy, carry over to the
            // result.
            JToken groupJToken = param.DeepClone();   // 深拷贝

            string id = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");
            string category = param.Value<string>("Category");

            log.Debug("获取通道分组的位置名称");
            JToken posJToken = new JObject();
            posJToken["ParentId"] = parentId;
            posJToken["DataId"] = id;
            string positionName = PositionBuilder.GetPositionName(posJToken);
            groupJToken["PositionName"] = positionName;

            // Input categories DI and AI read storage area "I" and set AddrOut to 0; output
            // categories DO and AO read area "Q" and set AddrIn to 0. For example, a DO group
            // whose Q address resolves to 12 ends with AddrIn 0 and AddrOut 12.
            if (category == "DI")
            {
                log.Debug("获取通道分组的输入地址");
                JToken groupPosJToken = new JObject();
                groupPosJToken["ParentId"] = parentId;
                groupPosJToken["DataId"] = id;
                groupPosJToken["StorageArea"] = "I";
                int groupAddrIn = MemoryBuilder.GetAddress(groupPosJToken);
                groupJToken["AddrIn"] = groupAddrIn;
                groupJToken["AddrOut"] = 0;
            }
            else if (category == "DO")
            {
                log.Debug("获取通道分组的输出地址");
                JToken groupPosJToken = new JObject();
                groupPosJToken["ParentId"] = parentId;
                groupPosJToken["DataId"] = id;
                groupPosJToken["StorageArea"] = "Q";
                int groupAddrOut = MemoryBuilder.GetAddress(groupPosJToken);
                groupJToken["AddrIn"] = 0;
                groupJToken["AddrOut"] = groupAddrOut;
            }
            else if (category == "AO")
            {
                log.Debug("获取通道分组的输出地址");
                JToken groupPosJToken = new JObject();
                groupPosJToken["ParentId"] = parentId;
                groupPosJToken["DataId"] = id;
                groupPosJToken["StorageArea"] = "Q";
                int groupAddrOut = MemoryBuilder.GetAddress(groupPosJToken);
                groupJToken["AddrIn"] = 0;
                groupJToken["AddrOut"] = groupAddrOut;
            }
            else if (category == "AI")
            {
                log.Debug("获取通道分组的输入地址");
                JToken groupPosJToken = new JObject();
                groupPosJToken["ParentId"] = parentId;
                groupPosJToken["DataId"] = id;
                groupPosJToken["StorageArea"] = "I";
                int groupAddrIn = MemoryBuilder.GetAddress(groupPosJToken);
                groupJToken["AddrIn"] = groupAddrIn;
                groupJToken["AddrOut"] = 0;
            }
            else
            {
                // An unrecognised category only logs; no AddrIn or AddrOut is added, but the
                // position name and channel list are still filled in.
                log.Error("无法识别通道分组类型：{0}", category);
            }

            // The group Id is the parameter for the channel list request. ChannelList is left off
            // entirely when the list is null or empty, not stored as an empty array.
            JArray channelArray = ChannelBuilder.GetChannelList(id);
            if (channelArray != null && channelArray.Count > 0)
            {
                groupJToken["ChannelList"] = channelArray;
            }

            log.Debug("获取完成");

            return groupJToken;

        }

    }

}
