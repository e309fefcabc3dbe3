/*
 * Renames one channel from a DX group's second set of eight and updates its global variable. The
 * number in the name is NameNumber when present, as the DX channel service always sets it, and
 * otherwise the channel's OrderNumber. The name gets "_CHQ" plus that number padded to two digits,
 * and the description gets " Output Channel(n)". The result is written through the event server
 * and then passed to CALVOMEXHelper keyed by the channel Id.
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
        Name = "DataLinkDXQChannelRefreshService",
        Type = typeof(IDataLinkDXQChannelRefreshService)
    )]
    public class DataLinkDXQChannelRefreshServiceImpl : IDataLinkDXQChannelRefreshService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ChannelCALVOMEXRefreshHelper")]
        public IChannelCALVOMEXRefreshHelper CALVOMEXHelper;

        public void UpdateChannel(JToken updateChannelParam, JToken channelJToken)
        {
            log.Debug("修改DX输出通道...");
            // 从修改通道的参数对象中获取父元素标识
            string parentId = updateChannelParam.Value<string>("ParentId");
            // 从修改通道的参数对象中获取通道名称
            string name = updateChannelParam.Value<string>("Name");
            // 从修改通道的参数对象中获取通道描述
            string description = updateChannelParam.Value<string>("Description");
            // NameNumber arrives as an integer from the DX channel service. A missing key leaves
            // this null, and the order then falls back to OrderNumber.
            JValue nameNumberJValue = updateChannelParam["NameNumber"] as JValue;
            // 从修改通道的输入对象中获取通道标识
            string channelId = channelJToken.Value<string>("Id");
            // 从修改通道的输入对象中获取通道顺序
            string order = channelJToken.Value<string>("OrderNumber");
            var orderValue = order;
            if (nameNumberJValue != null) {
                // Value<string>() gives the integer's text, so 0 becomes "0".
                orderValue = nameNumberJValue.Value<string>();
            }
            // The number is padded to two characters, so "0" becomes "00". NameNumber restarts at
            // 0 for this set, so the ninth channel in the list gets "00".
            var paddingZeroOrder = orderValue.PadLeft(2, '0');
            StringBuilder nameBuilder = new StringBuilder(name);
            nameBuilder.Append("_CHQ");
            nameBuilder.Append(paddingZeroOrder);
            // Example: base "Rack_M1_07" and NameNumber 0 give "Rack_M1_07_CHQ00", beside
            // "Rack_M1_07_CHI00" for the first channel in the list.
            var finalName = nameBuilder.ToString();
            StringBuilder descriptionBuilder = new StringBuilder(description);
            descriptionBuilder.Append(" Output Channel(");
            descriptionBuilder.Append(orderValue);
            descriptionBuilder.Append(")");
            // The description uses the unpadded number, so "Main IO(7)" becomes "Main IO(7) Output
            // Channel(0)".
            String finalDescription = descriptionBuilder.ToString();
            log.Debug("调用数据库模块修改通道");
            JToken updateChannelJToken = new JObject();
            updateChannelJToken["ChannelId"] = channelId;
            updateChannelJToken["Name"] = finalName;
            updateChannelJToken["Description"] = finalDescription;
            // A failed write is only logged, and the variable update below still runs with the
            // same values.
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
            // The variable is keyed by the channel's Id as DataId and gets the channel's new name
            // and description.
            updateChannelCALVOMEXParam["DataId"] = channelId;
            updateChannelCALVOMEXParam["Name"] = finalName;
            updateChannelCALVOMEXParam["Description"] = finalDescription;
            CALVOMEXHelper.UpdateVariable(updateChannelCALVOMEXParam);
            log.Debug("修改完成");
        }
    }
}
