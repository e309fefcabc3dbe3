/*
 * Builds the full description of a DX channel group, which, unlike the other categories, gets both
 * an input and an output address. GetGroup deep-copies the record and adds the position name. It
 * then asks the memory builder for the group's address in storage area "I" and then in "Q", and
 * attaches the channel list fetched with the group Id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Builder.Impl
{
    [AppService(Name = "DXChannelGroupBuilder", Type = typeof(IDXChannelGroupBuilder))]
    public class DXChannelGroupBuilderImpl : IDXChannelGroupBuilder
    {
        // 获取全局记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ChannelGroupPositionBuilder")]
        public IChannelGroupPositionBuilder PositionBuilder;

        [AppResource("ChannelGroupMemoryBuilder")]
        public IChannelGroupMemoryBuilder MemoryBuilder;

        [AppResource("ChannelBuilder")]
        public IChannelBuilder ChannelBuilder;

        public JToken GetGroup(JToken param)
        {
            log.Debug("获取DX通道分组...");

            // Fields are added to the copy only; the caller's record keeps its original contents.
            JToken groupJToken = param.DeepClone();   // 深拷贝

            string parentId = param.Value<string>("ParentId");
            string id = param.Value<string>("Id");

            log.Debug("获取通道分组的位置名称");
            JToken posJToken = new JObject();
            posJToken["ParentId"] = parentId;
            posJToken["DataId"] = id;
            string positionName = PositionBuilder.GetPositionName(posJToken);
            groupJToken["PositionName"] = positionName;

            log.Debug("获取DX通道分组的输入地址");
            JToken groupPosJToken = new JObject();
            groupPosJToken["ParentId"] = parentId;
            groupPosJToken["DataId"] = id;
            groupPosJToken["StorageArea"] = "I";
            int groupAddrIn = MemoryBuilder.GetAddress(groupPosJToken);

            log.Debug("获取DX通道分组的输出地址");
            // A fresh object is built for the second lookup rather than changing StorageArea on
            // the first one.
            groupPosJToken = new JObject();
            groupPosJToken["ParentId"] = parentId;
            groupPosJToken["DataId"] = id;
            groupPosJToken["StorageArea"] = "Q";
            int groupAddrOut = MemoryBuilder.GetAddress(groupPosJToken);

            // Each address is 0 if its own lookup failed, so one area can resolve while the other
            // stays 0.
            groupJToken["AddrIn"] = groupAddrIn;
            groupJToken["AddrOut"] = groupAddrOut;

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
