/*
 * Exposes the DP channel data service over the web under the /DP prefix. Each action passes its
 * request parameter straight to the injected IDPChannelService and returns its result unchanged.
 * The controller adds no checks or conversion, so validation, null handling and errors all come
 * from the service. The framework must bind ChannelService before any action runs, because every
 * method dereferences it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
	/// CFM管理器DP通道数据控制器
	/// </summary>
	[AppController("/DP")]
    public class DPChannelController
    {
        #region 系统资源

        /// <summary>
        /// 绑定DP通道数据服务
        /// </summary>
        [AppResource("DPChannelService")]
        public IDPChannelService ChannelService;

        #endregion

        #region Web服务

        #region IDPChannelService

        /// <summary>
        /// 增加通道
        /// </summary>
        /// <param name="param">通道JSON对象</param>
        /// <returns>通道ID</returns>
        [AppUri("AddChannel")]
        public string AddChannel([AppParameter]JToken param)
        {
            // The channel ID returned here is whatever the service produces.
            return this.ChannelService.AddChannel(param);
        }

        /// <summary>
        /// 更新通道
        /// </summary>
        /// <param name="param">通道JSON对象</param>
        [AppUri("UpdateChannel")]
        public void UpdateChannel([AppParameter]JToken param)
        {
            this.ChannelService.UpdateChannel(param);
        }

        /// <summary>
        /// 更新通道名称
        /// </summary>
        /// <param name="param">通道JSON对象</param>
        [AppUri("Channel/UpdateName")]
        public void UpdateName([AppParameter]JToken param)
        {
            // Unlike the other actions, this route has a nested path, Channel/UpdateName, under
            // the same /DP prefix.
            this.ChannelService.UpdateName(param);
        }

        /// <summary>
        /// 删除通道
        /// </summary>
        /// <param name="param">通道ID</param>
        [AppUri("DeleteChannel")]
        public void DeleteChannel([AppParameter]string param)
        {
            this.ChannelService.DeleteChannel(param);
        }

        /// <summary>
        /// 获取通道
        /// </summary>
        /// <param name="param">通道ID</param>
        /// <returns>通道JSON对象</returns>
        [AppUri("GetChannel")]
        public JToken GetChannel([AppParameter]string param)
        {
            return this.ChannelService.GetChannel(param);
        }

        /// <summary>
        /// 获取通道列表
        /// </summary>
        /// <param name="param">设备ID</param>
        /// <returns>通道JSON列表</returns>
        [AppUri("GetChannelList")]
        public JArray GetChannelList([AppParameter]string param)
        {
            // The template channel controller uses the same GetChannelList action name, but under
            // the /DP/Template prefix instead.
            return this.ChannelService.GetChannelList(param);
        }

        #endregion

        #endregion
    }
}
