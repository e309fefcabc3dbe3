using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// Keeps channels in step with the linked data source.
    /// </summary>
    public interface IDataLinkChannelService
    {
        /// <summary>
        /// 添加通道列表
        /// </summary>
        /// <param name="param">模块ID</param>
        /// <param name="addChannelListParam">添加的通道列表参数</param>
        void AddChannelList(JToken param, JArray addChannelListParam);

        /// <summary>
        /// 添加单个通道
        /// </summary>
        /// <param name="param">LOC模块ID</param>
        /// <param name="channelJToken">通道JSON</param>
        /// <returns>模块ID</returns>
        string AddChannel(JToken param, JToken channelJToken);

        /// <summary>
        /// 刷新通道列表
        /// </summary>
        /// <param name="param">模块ID</param>
        void FlushChannelList(JToken param);

        /// <summary>
        /// 刷新通道
        /// </summary>
        /// <param name="param">模块ID</param>
        void FlushChannel(JToken param, JToken channelJToken);

        /// <summary>
        /// 更新通道1
        /// </summary>
        /// <param name="param">通道ID</param>
        void UpdateChannel1(JToken param);

        
        /// <summary>
        /// 更新通道2
        /// </summary>
        /// <param name="param">通道ID</param>
        void UpdateChannel2(JToken param);

    }
}
