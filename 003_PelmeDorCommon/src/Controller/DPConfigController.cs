/*
 * Exposes the DP configuration service under the /DP prefix. Its actions add, update and delete a
 * configuration, fetch one by ID or by parent device ID, and list configurations by channel group
 * ID. Every action forwards its single parameter to the injected IDPConfigService and returns
 * whatever it gives back, so the behavior on missing records or bad input is defined there.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// CFM管理器DP配置控制器
    /// </summary>
    [AppController("/DP")]
    public class DPConfigController
    {

        #region 系统资源

        /// <summary>
        /// 绑定cfm管理器DP配置服务
        /// </summary>
        [AppResource("DPConfigService")]
        public IDPConfigService ConfigService;

        #endregion

        #region Web服务

        #region IDPConfigService

        /// <summary>
        /// 增加配置
        /// </summary>
        /// <param name="param">配置JSON对象</param>
        /// <returns>配置ID</returns>
        [AppUri("AddConfig")]
        public string AddConfig([AppParameter] JToken param)
        {
            // The new configuration ID is produced by the service and returned unchanged.
            return this.ConfigService.AddConfig(param);
        }

        /// <summary>
        /// 更新配置
        /// </summary>
        /// <param name="param">配置JSON对象</param>
        [AppUri("UpdateConfig")]
        public void UpdateConfig([AppParameter] JToken param)
        {
            this.ConfigService.UpdateConfig(param);
        }

        /// <summary>
        /// 删除配置
        /// </summary>
        /// <param name="param">配置ID</param>
        [AppUri("DeleteConfig")]
        public void DeleteConfig([AppParameter] string param)
        {
            this.ConfigService.DeleteConfig(param);
        }

        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="param">配置ID</param>
        /// <returns>配置JSON对象</returns>
        [AppUri("GetConfig")]
        public JToken GetConfig([AppParameter] string param)
        {
            return this.ConfigService.GetConfig(param);
        }

        /// <summary>
        /// 获取DP配置，可能为空
        /// </summary>
        /// <param name="param">设备父ID</param>
        /// <returns>配置JSON对象</returns>
        [AppUri("GetConfigByParentId")]
        public JToken GetConfigByParentId([AppParameter] string param)
        {
            // As its own summary notes, the result may be empty, so callers must handle a missing
            // configuration.
            return this.ConfigService.GetConfigByParentId(param);
        }

        /// <summary>
        /// 获取配置列表
        /// </summary>
        /// <param name="param">通道组ID</param>
        /// <returns>配置JSON列表</returns>
        [AppUri("GetConfigList")]
        public JArray GetConfigList([AppParameter] string param)
        {
            // This parameter is a channel group ID, not the device ID that the other list actions
            // under this prefix take.
            return this.ConfigService.GetConfigList(param);
        }

        #endregion

        #endregion

    }
}
