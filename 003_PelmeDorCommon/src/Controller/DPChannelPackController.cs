/*
 * Exposes the DP channel pack service under the /DP prefix. Each action forwards its parameter to
 * the injected IDPChannelPackService and returns the result as is. The controller shares the /DP
 * prefix with the channel, config and device controllers, and its action names, all built on Pack
 * or PackList, differ from theirs. No checks happen here, so empty or missing parameters reach the
 * service unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
	/// <summary>
	/// CFM管理器DP通道打包数据控制器
	/// </summary>
	[AppController("/DP")]
    public class DPChannelPackController
    {
        #region 系统资源

        /// <summary>
        /// 绑定DP通道打包数据服务
        /// </summary>
        [AppResource("DPChannelPackService")]
        public IDPChannelPackService PackService;

        #endregion

        #region Web服务

        #region IDPChannelPackService

        /// <summary>
        /// 增加打包
        /// </summary>
        /// <param name="param">打包JSON对象</param>
        /// <returns>打包ID</returns>
        [AppUri("AddPack")]
        public string AddPack([AppParameter]JToken param)
        {
            // The new pack ID comes from the service.
            return this.PackService.AddPack(param);
        }

        /// <summary>
        /// 更新打包
        /// </summary>
        /// <param name="param">打包JSON对象</param>
        [AppUri("UpdatePack")]
        public void UpdatePack([AppParameter]JToken param)
        {
            this.PackService.UpdatePack(param);
        }

        /// <summary>
        /// 删除打包
        /// </summary>
        /// <param name="param">打包ID</param>
        [AppUri("DeletePack")]
        public void DeletePack([AppParameter]string param)
        {
            this.PackService.DeletePack(param);
        }

        /// <summary>
        /// 获取打包
        /// </summary>
        /// <param name="param">打包ID</param>
        /// <returns>打包JSON对象</returns>
        [AppUri("GetPack")]
        public JToken GetPack([AppParameter]string param)
        {
            return this.PackService.GetPack(param);
        }

        /// <summary>
        /// 获取打包列表
        /// </summary>
        /// <param name="param">设备ID</param>
        /// <returns>打包JSON列表</returns>
        [AppUri("GetPackList")]
        public JArray GetPackList([AppParameter]string param)
        {
            // The service decides what an empty list looks like, and its answer is passed on
            // untouched.
            return this.PackService.GetPackList(param);
        }

        #endregion


        #endregion
    }
}
