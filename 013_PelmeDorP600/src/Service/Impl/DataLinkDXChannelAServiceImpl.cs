using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkDXChannelAService", Type = typeof(IDataLinkDXChannelAService))]
    public class DataLinkDXChannelAServiceImpl : IDataLinkDXChannelAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Handles the first eight entries and reads NameNumber as the number in each channel's
        /// default name.
        /// </summary>
        [AppResource("DataLinkDXIChannelAService")]
        public IDataLinkDXIChannelAService IChannelService;
        /// <summary>
        /// Receives the last eight entries with the output template.
        /// </summary>
        [AppResource("DataLinkDXQChannelAService")]
        public IDataLinkDXQChannelAService QChannelService;

        public void AddChannelList(JToken addChannelListParam, JArray channelJArray)
        {
            log.Debug($"添加通道列表...");

            string parentId = addChannelListParam.Value<string>(nameof(IDLCAddChannelParam.ParentId));
            string name = addChannelListParam.Value<string>(nameof(IDLCAddChannelParam.Name));
            string description = addChannelListParam.Value<string>(nameof(IDLCAddChannelParam.Description));
            string ggroupId = addChannelListParam.Value<string>(nameof(IDLCAddChannelParam.GGroupId));
            string ggroupName = addChannelListParam.Value<string>(nameof(IDLCAddChannelParam.GGroupName));
            string moduleType = addChannelListParam.Value<string>(nameof(IDLCAddChannelParam.ModuleType));
            string imblockId = addChannelListParam.Value<string>(nameof(IDLCAddChannelParam.IMBlockId));
            string qmblockId = addChannelListParam.Value<string>(nameof(IDLCAddChannelParam.QMBlockId));

            // The split below indexes entries 0 to 15 directly, so exactly 16 are required; a
            // count of 15 or 17 is logged and ends the method without adding any channel.
            int jTokenCount = channelJArray.Count;
            if (jTokenCount != 16)
            {
                log.Error($"通道数量不合法: {jTokenCount}");
                goto addEnd;
            }

            var addChannelIListParam = new JArray();
            // Entries are deep-copied into separate arrays, so the per-direction lists share no
            // tokens with the caller's array.
            for(int i = 0; i < 8; i++)
            {
                JToken inChannelJToken = channelJArray[i];
                JToken inChannelJTokenClone = inChannelJToken.DeepClone();
                addChannelIListParam.Add(inChannelJTokenClone);
            }

            var addChannelQListParam = new JArray();
            // Index 8 maps to output channel 0, and index 15 to output channel 7.
            for (int i = 8; i < 16; i++)
            {
                JToken outChannelJToken = channelJArray[i];
                JToken outChannelJTokenClone = outChannelJToken.DeepClone();
                addChannelQListParam.Add(outChannelJTokenClone);
            }

            JToken addChannelIParam = new JObject();
            addChannelIParam[nameof(IDLCAddChannelParam.ParentId)] = parentId;
            addChannelIParam[nameof(IDLCAddChannelParam.Name)] = name;
            addChannelIParam[nameof(IDLCAddChannelParam.Description)] = description;
            addChannelIParam[nameof(IDLCAddChannelParam.GGroupId)] = ggroupId;
            addChannelIParam[nameof(IDLCAddChannelParam.GGroupName)] = ggroupName;
            addChannelIParam[nameof(IDLCAddChannelParam.ModuleType)] = moduleType;
            addChannelIParam[nameof(IDLCAddChannelParam.SignalType)] = "2"; //数字信号
            addChannelIParam[nameof(IDLCAddChannelParam.IOType)] = "1"; //输入
            addChannelIParam[nameof(IDLCAddChannelParam.StorageArea)] = "I"; //输入字节
            addChannelIParam[nameof(IDLCAddChannelParam.MBlockId)] = imblockId;
            // Each call gets its own clone of the template, so the NameNumber written for one
            // channel never sits on the shared template. NameNumber runs 0 to 7 within each
            // direction and restarts at 0 for outputs.
            for (int i=0; i<8; i++)
            {
                JToken channelJToken = addChannelIListParam[i];
                JToken addChannelParamJToken = addChannelIParam.DeepClone();
                addChannelParamJToken["NameNumber"] = i;
                // The returned IDs are discarded; a failed request for an input channel is only
                // logged inside the service, so the loop goes on with the next one.
                this.IChannelService.AddChannel(addChannelParamJToken, channelJToken);
            }

            JToken addChannelQParam = new JObject();
            addChannelQParam[nameof(IDLCAddChannelParam.ParentId)] = parentId;
            addChannelQParam[nameof(IDLCAddChannelParam.Name)] = name;
            addChannelQParam[nameof(IDLCAddChannelParam.Description)] = description;
            addChannelQParam[nameof(IDLCAddChannelParam.GGroupId)] = ggroupId;
            addChannelQParam[nameof(IDLCAddChannelParam.GGroupName)] = ggroupName;
            addChannelQParam[nameof(IDLCAddChannelParam.ModuleType)] = moduleType;
            addChannelQParam[nameof(IDLCAddChannelParam.SignalType)] = "2"; //数字信号
            addChannelQParam[nameof(IDLCAddChannelParam.IOType)] = "2"; //输出
            addChannelQParam[nameof(IDLCAddChannelParam.StorageArea)] = "Q"; //输出字节
            addChannelQParam[nameof(IDLCAddChannelParam.MBlockId)] = qmblockId;
            for (int i = 0; i < 8; i++)
            {
                JToken channelJToken = addChannelQListParam[i];
                JToken addChannelParamJToken = addChannelQParam.DeepClone();
                addChannelParamJToken["NameNumber"] = i;
                // Output channels follow the input ones, so all eight inputs are attempted before
                // any output is added.
                QChannelService.AddChannel(addChannelParamJToken, channelJToken);
            }

        addEnd:
            log.Debug($"添加完成");
        }
    }
}
