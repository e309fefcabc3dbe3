/*
 * Renames every channel of a group along with its global variable. UpdateChannelList fetches the
 * channels under ParentId and calls UpdateChannel for each, with the same parameters.
 * UpdateChannel adds a two-digit order suffix to the base name and an order note to the
 * description, writes both through the event server, then hands them to CALVOMEXHelper keyed by
 * the channel Id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(
        Name = "DataLinkChannelRefreshService",
        Type = typeof(IDataLinkChannelRefreshService)
    )]
    public class DataLinkChannelRefreshServiceImpl : IDataLinkChannelRefreshService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ChannelCALVOMEXRefreshHelper")]
        public IChannelCALVOMEXRefreshHelper CALVOMEXHelper;

        public void UpdateChannelList(JToken param)
        {
            log.Debug("修改通道列表...");
            // 从修改通道列表的参数对象中获取父元素标识
            String parentId = param.Value<String>("ParentId");
            log.Debug("调用数据库模块获取通道列表");
            // 声明一个存放通道列表的临时对象
            JArray channelJArray = null;
            // The request body is just the ParentId string. channelJArray stays null on failure or
            // when the result is not an array.
            ServerClient.CreateRequest("/Channel/GetChannelList", parentId)
                .Success(channelListObject => {
                    log.Debug("数据库模块成功获取通道列表");
                    channelJArray = channelListObject as JArray;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取通道列表");
                })
                .Request();
            // A null or empty list changes nothing. Otherwise channels are handled one at a time,
            // in list order.
            if (channelJArray != null) {
                foreach (var channelJToken in channelJArray) {
                    UpdateChannel(param, channelJToken);
                }
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// updateChannelParam holds the group's final Name and Description as built by the group
        /// service, while channelJToken supplies the channel's Id and OrderNumber.
        /// </summary>
        public void UpdateChannel(JToken updateChannelParam, JToken channelJToken)
        {
            log.Debug("修改通道...");
            // 从修改通道的参数对象中获取父元素标识
            string parentId = updateChannelParam.Value<string>("ParentId");
            // 从修改通道的参数对象中获取通道名称
            string name = updateChannelParam.Value<string>("Name");
            // 从修改通道的参数对象中获取通道描述
            string description = updateChannelParam.Value<string>("Description");
            // 从修改通道的输入对象中获取通道标识
            string channelId = channelJToken.Value<string>("Id");
            // 从修改通道的输入对象中获取通道顺序
            string order = channelJToken.Value<string>("OrderNumber");
            // OrderNumber is read as a string and padded to two characters, so "5" becomes "05"
            // and "10" stays "10". A missing OrderNumber makes PadLeft throw, which also ends the
            // loop over the rest of the list.
            var paddingZeroOrder = order.PadLeft(2, '0');
            StringBuilder nameBuilder = new StringBuilder(name);
            nameBuilder.Append("_CH");
            nameBuilder.Append(paddingZeroOrder);
            // Example: base "Rack_AI8_03" and order "5" give "Rack_AI8_03_CH05".
            var finalName = nameBuilder.ToString();
            StringBuilder descriptionBuilder = new StringBuilder(description);
            descriptionBuilder.Append(" Channel(");
            descriptionBuilder.Append(order);
            descriptionBuilder.Append(")");
            // The description keeps the unpadded order, so "Main IO(3)" becomes "Main IO(3)
            // Channel(5)".
            String finalDescription = descriptionBuilder.ToString();
            log.Debug("调用数据库模块修改通道");
            JToken updateChannelJToken = new JObject();
            updateChannelJToken["ChannelId"] = channelId;
            updateChannelJToken["Name"] = finalName;
            updateChannelJToken["Description"] = finalDescription;
            // A failed channel write is only logged, and the variable update below still goes out
            // with the same name and description.
            ServerClient.CreateRequest("/Refresh/Channel/UpdateChannel", updateChannelJToken)
                .Success(_ => {
                    log.Debug("数据库模块成功修改通道");
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功修改通道");
                })
                .Request();
            log.Debug("修改通道的全局变量");
            // 获取修改通道的全局变量的参数对象
            JToken updateChannelCALVOMEXParam = new JObject();
            // The variable is addressed by the channel's Id as DataId, matching the channel that
            // was just renamed.
            updateChannelCALVOMEXParam["DataId"] = channelId;
            updateChannelCALVOMEXParam["Name"] = finalName;
            updateChannelCALVOMEXParam["Description"] = finalDescription;
            CALVOMEXHelper.UpdateVariable(updateChannelCALVOMEXParam);
            log.Debug("修改完成");
        }
    }
}
