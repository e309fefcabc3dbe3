/*
 * Exposes the DP template channel service under the /DP/Template prefix. It uses the same action
 * names as DPChannelController, which sits under /DP, so the prefix is what separates template
 * channel calls from channel calls. Each action forwards its parameter to the injected
 * IDPTemplateChannelService and returns the answer unchanged, leaving validation and
 * missing-record handling to the service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
	/// CFM管理器DP模板通道数据控制器
	/// </summary>
    [AppController("/DP/Template")]
    public class DPTemplateChannelController
    {
        #region 系统资源

        /// <summary>
        /// 绑定DP模板通道数据服务
        /// </summary>
        [AppResource("DPTemplateChannelService")]
        public IDPTemplateChannelService ChannelService;

        #endregion

        #region Web服务

        #region IDPTemplateChannelService

        /// <summary>
        /// 增加模板通道
        /// </summary>
        /// <param name="param">通道JSON对象</param>
        /// <returns>通道ID</returns>
        [AppUri("AddChannel")]
        public string AddChannel([AppParameter] JToken param)
        {
            // The new template channel ID comes from the service.
            return this.ChannelService.AddChannel(param);
        }

        /// <summary>
        /// 更新模板通道
        /// </summary>
        /// <param name="param">通道JSON对象</param>
        [AppUri("UpdateChannel")]
        public void UpdateChannel([AppParameter] JToken param)
        {
            this.ChannelService.UpdateChannel(param);
        }

        /// <summary>
        /// 删除模板通道
        /// </summary>
        /// <param name="param">通道ID</param>
        [AppUri("DeleteChannel")]
        public void DeleteChannel([AppParameter] string param)
        {
            this.ChannelService.DeleteChannel(param);
        }

        /// <summary>
        /// 获取模板通道
        /// </summary>
        /// <param name="param">通道ID</param>
        /// <returns>通道JSON对象</returns>
        [AppUri("GetChannel")]
        public JToken GetChannel([AppParameter] string param)
        {
            return this.ChannelService.GetChannel(param);
        }

        /// <summary>
        /// 获取模板通道列表
        /// </summary>
        /// <param name="param">设备ID</param>
        /// <returns>通道JSON列表</returns>
        [AppUri("GetChannelList")]
        public JArray GetChannelList([AppParameter] string param)
        {
            // The parameter is described as a device ID and is handed to the service without
            // change.
            return this.ChannelService.GetChannelList(param);
        }

        #endregion

        #endregion
    }
}
