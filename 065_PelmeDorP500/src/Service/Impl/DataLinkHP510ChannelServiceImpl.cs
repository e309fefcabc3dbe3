using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P500.Service;
namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 服务引导实现类
    /// </summary>
    [AppServiceAttribute(Name = "DataLinkHP510ChannelService", Type = typeof(IDataLinkHP510ChannelService))]
    public class DataLinkHP510ChannelServiceImpl : IDataLinkHP510ChannelService
    {
        #region 私有的字段
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
        #region 公开的字段
        /// <summary>
        /// 数据链路通道默认通道服务
        /// </summary>
        [AppResourceAttribute("DataLinkDefaultChannelService")]
        public IDataLinkDefaultChannelService ChannelService;
        #endregion
        #region 公开的方法
        /// <summary>
        /// 添加通道列表
        /// </summary>
        /// <param name="addChannelListParam">请求Json对象参数</param>
        /// <param name="channelJArray">请求的通道Json数组</param>
        public void AddChannelList(JToken addChannelListParam, JArray channelJArray)
        {
            log.Debug("添加HP510通道列表...");
            //检测数组有效性
            if (channelJArray == null)
            {
                // An absent or empty array adds nothing, and the method returns without reading
                // the parameters.
                goto _end;
            }
            if (channelJArray.Count < 1)
            {
                goto _end;
            }
            //解析添加通道参数
            string ParentId = addChannelListParam.Value<string>("ParentId");
            string ParentName = addChannelListParam.Value<string>("ParentName");
            string ParentDescription = addChannelListParam.Value<string>("ParentDescription");
            string IMBlockId = addChannelListParam.Value<string>("IMBlockId");
            string QMBlockId = addChannelListParam.Value<string>("QMBlockId");
            string GGroupId = addChannelListParam.Value<string>("GGroupId");
            string GGroupName = addChannelListParam.Value<string>("GGroupName");
            // SignalType is shared by both halves; only StorageArea, IOType and the memory block
            // differ between them.
            string SignalType = addChannelListParam.Value<string>("SignalType");
            //获取数组中通道数量的一半分割成两个数组
            int start = 0;
            int end = channelJArray.Count;
            // Integer division puts the extra channel of an odd count in the input half. For
            // example, 5 channels give count 2, so indices 0–1 become outputs and 2–4 become
            // inputs. A single channel gives count 0 and only an input channel.
            int count = end / 2;
            JArray QChannelJArray = new JArray();//DQ通道数组
            JArray IChannelJArray = new JArray();//DI通道数组
            for (int loop = start; loop < count; loop++)
            {
                JToken channelJToken = channelJArray[loop];//递增获取的通道
                // DeepClone gives each new array its own copies, so the tokens of the request
                // array are neither moved nor changed.
                JToken cloneJToken = channelJToken.DeepClone();//克隆的通道
                QChannelJArray.Add(cloneJToken);
            }
            for (int loop = count; loop < end; loop++)
            {
                JToken channelJToken = channelJArray[loop];//递增获取的通道
                JToken cloneJToken = channelJToken.DeepClone();//克隆的通道
                IChannelJArray.Add(cloneJToken);
            }
            //调用默认服务添加通道
            if (QChannelJArray.Count > 0)
            {
                // Each half gets its own parameter object, with the module's output or input block
                // ID mapped onto the single MBlockId key.
                JToken QAddChannelListParam = new JObject();
                QAddChannelListParam["ParentId"] = ParentId;
                QAddChannelListParam["ParentName"] = ParentName;
                QAddChannelListParam["ParentDescription"] = ParentDescription;
                QAddChannelListParam["MBlockId"] = QMBlockId;
                QAddChannelListParam["GGroupId"] = GGroupId;
                QAddChannelListParam["GGroupName"] = GGroupName;
                QAddChannelListParam["StorageArea"] = "Q";
                QAddChannelListParam["SignalType"] = SignalType;
                QAddChannelListParam["IOType"] = ChannelIOTypeEnum.Output;
                // The output half is added first, so its channels are created before any input
                // channel.
                ChannelService.AddChannelList(QAddChannelListParam, QChannelJArray);
            }
            if (IChannelJArray.Count > 0)
            {
                JToken IAddChannelListParam = new JObject();
                IAddChannelListParam["ParentId"] = ParentId;
                IAddChannelListParam["ParentName"] = ParentName;
                IAddChannelListParam["ParentDescription"] = ParentDescription;
                IAddChannelListParam["MBlockId"] = IMBlockId;
                IAddChannelListParam["GGroupId"] = GGroupId;
                IAddChannelListParam["GGroupName"] = GGroupName;
                IAddChannelListParam["StorageArea"] = "I";
                IAddChannelListParam["SignalType"] = SignalType;
                IAddChannelListParam["IOType"] = ChannelIOTypeEnum.Input;
                // Input channels are added with IOType Input and storage area I, in the order they
                // had in the second half of the request.
                ChannelService.AddChannelList(IAddChannelListParam, IChannelJArray);
            }
        _end:
            log.Debug("添加完成");
        }
        /// <summary>
        /// 删除通道列表
        /// </summary>
        /// <param name="param">模块ID</param>
        public void DeleteChannelList(string param)
        {
            // Deletion needs no split; the module ID is passed on unchanged.
            ChannelService.DeleteChannelList(param);
        }
        #endregion
    }
}
