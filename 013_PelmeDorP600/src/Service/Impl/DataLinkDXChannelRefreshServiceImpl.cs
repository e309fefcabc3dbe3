/*
 * Renames the channels of a DX group, which must have exactly sixteen. It fetches the channel list
 * under ParentId and splits it by list position into the first eight and the last eight. Each
 * channel is sent to IChannelService or QChannelService with its own copy of the parameters, whose
 * NameNumber is the channel's index within its half, 0 to 7. The numbers in the new names
 * therefore come from list position, not from each channel's OrderNumber.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(
        Name = "DataLinkDXChannelRefreshService",
        Type = typeof(IDataLinkDXChannelRefreshService)
    )]
    public class DataLinkDXChannelRefreshServiceImpl : IDataLinkDXChannelRefreshService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkDXIChannelRefreshService")]
        public IDataLinkDXIChannelRefreshService IChannelService;

        [AppResource("DataLinkDXQChannelRefreshService")]
        public IDataLinkDXQChannelRefreshService QChannelService;

        public void UpdateChannelList(JToken updateChannelListParam)
        {
            log.Debug("修改通道列表...");
            // 从修改通道列表的参数对象中获取父元素标识
            string parentId = updateChannelListParam.Value<string>("ParentId");
            // 从修改通道列表的参数对象中获取修改通道列表的名称
            string name = updateChannelListParam.Value<string>("Name");
            string description = updateChannelListParam.Value<string>("Description");
            log.Debug("调用数据库模块获取通道列表");
            // 声明一个存放通道列表的临时对象
            JArray channelJArray = null;
            // Only the ParentId string is sent. The list is null on failure or when the result is
            // not an array.
            ServerClient.CreateRequest("/Channel/GetChannelList", parentId)
                .Success(channelListObject => {
                    log.Debug("数据库模块成功获取通道列表");
                    channelJArray = channelListObject as JArray;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取通道列表");
                })
                .Request();
            // An empty list or a failed fetch ends the method with no changes and no error log.
            if (channelJArray == null || channelJArray.Count < 1) {
                log.Debug("修改完成");
                return;
            }
            int channelJArrayCount = channelJArray.Count;
            // Any count other than sixteen is logged as an error and nothing is renamed; a list of
            // 15, for example, changes no channel.
            if (channelJArrayCount != 16) {
                log.Error("DX通道分组的通道数量不合法");
                log.Debug("修改完成");
                return;
            }
            // 将通道列表分组
            JArray iChannelJArray = new JArray();
            // Elements 0 to 7 are deep-cloned into the first set and elements 8 to 15 into the
            // second.
            for (int i = 0; i < 8; i++) {
                iChannelJArray.Add(channelJArray[i].DeepClone());
            }
            JArray qChannelJArray = new JArray();
            for (int i = 8; i < 16; i++) {
                qChannelJArray.Add(channelJArray[i].DeepClone());
            }
            // 分组更新输入通道
            for (int i = 0; i < 8; i++) {
                JToken channelJToken = iChannelJArray[i];
                // Each channel gets its own deep copy of the parameters, so setting NameNumber
                // never alters updateChannelListParam or the copies passed for other channels.
                JToken updateChannelParam = updateChannelListParam.DeepClone();
                // NameNumber restarts at 0 for each half. List elements 0 and 8 both get number 0
                // and differ only in the suffix each service adds.
                updateChannelParam["NameNumber"] = i;
                IChannelService.UpdateChannel(updateChannelParam, channelJToken);
            }
            // 分组更新输出通道
            for (int i = 0; i < 8; i++) {
                JToken channelJToken = qChannelJArray[i];
                JToken updateChannelParam = updateChannelListParam.DeepClone();
                updateChannelParam["NameNumber"] = i;
                QChannelService.UpdateChannel(updateChannelParam, channelJToken);
            }
            log.Debug("修改完成");
        }
    }
}
