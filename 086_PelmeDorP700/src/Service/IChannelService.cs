using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// CRUD for channels; there is no delete here.
    /// </summary>
    public interface IChannelService
    {
        /// <summary>
        /// 添加通道
        /// </summary>
        /// <param name="param">通道JSON</param>
        /// <returns>通道ID</returns>
        string AddChannel(JToken param);

        /// <summary>
        /// 更新通道
        /// </summary>
        /// <param name="param">通道JSON</param>
        void UpdateChannel(JToken param);

        /// <summary>
        /// 获取通道
        /// </summary>
        /// <param name="param">通道ID</param>
        /// <returns>通道JSON</returns>
        JToken GetChannel(string param);

        /// <summary>
        /// 获取通道列表
        /// </summary>
        /// <param name="param">父ID</param>
        /// <returns>通道列表</returns>
        JArray GetChannelList(string param);

    }
}
