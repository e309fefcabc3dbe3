/*
 * Splits a data link's channel work between two services. Adding goes to
 * DataLinkDefaultChannelAService, which creates each channel with its memory and global variables.
 * Deleting goes to DataLinkDefaultChannelBService, which forwards the string to the database.
 * Neither method adds logic or logging of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkDefaultChannelService", Type = typeof(IDataLinkDefaultChannelService))]
    public class DataLinkDefaultChannelServiceImpl : IDataLinkDefaultChannelService
    {
        /// <summary>
        /// Both services are injected by their registered names, which must match the AppService
        /// names on their classes.
        /// </summary>
        [AppResource("DataLinkDefaultChannelAService")]
        public IDataLinkDefaultChannelAService ChannelAService;

        [AppResource("DataLinkDefaultChannelBService")]
        public IDataLinkDefaultChannelBService ChannelBService;

        /// <summary>
        /// 创建数据连接的连接通道
        /// </summary>
        /// <param name="addChannelListParam">json对象，创建数据连接的连接通道所需的参数，参见response.json</param>
        /// <param name="channelJArray">json数组，包含要添加的通道列表信息，参见response.json</param>
        public void AddChannelList(JToken addChannelListParam, JArray channelJArray)
        {
            ChannelAService.AddChannelList(addChannelListParam, channelJArray);
        }

        /// <summary>
        /// 删除数据连接的连接通道
        /// </summary>
        /// <param name="param">字符串，数据连接ID</param>
        public void DeleteChannelList(string param)
        {
            ChannelBService.DeleteChannelList(param);
        }
    }
}
