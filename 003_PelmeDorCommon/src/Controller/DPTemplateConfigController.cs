/*
 * Exposes the DP template configuration service under the /DP/Template prefix. Each action hands
 * its parameter to the injected service and returns the result unchanged. With
 * DPTemplateConfigServiceImpl, the implementation registered under DPTemplateConfigService, the
 * fetch actions return null when nothing matches, and the list returns null rather than an empty
 * array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// CFM管理器DP模板配置控制器
    /// </summary>
    [AppController("/DP/Template")]
    public class DPTemplateConfigController
    {

        #region 系统资源

        /// <summary>
        /// 绑定cfm管理器DP模板配置服务
        /// </summary>
        [AppResource("DPTemplateConfigService")]
        public IDPTemplateConfigService ConfigService;

        #endregion

        #region Web服务

        #region IDPTemplateConfigService

        /// <summary>
        /// 增加配置
        /// </summary>
        /// <param name="param">配置JSON对象</param>
        /// <returns>配置ID</returns>
        [AppUri("AddConfig")]
        public string AddConfig([AppParameter] JToken param)
        {
            return this.ConfigService.AddConfig(param);
        }

        /// <summary>
        /// 更新配置
        /// </summary>
        /// <param name="param">配置JSON对象</param>
        [AppUri("UpdateConfig")]
        public void UpdateConfig([AppParameter]JToken param)
        {
            // The service reads only ConfigId, Name and Description from this object.
            this.ConfigService.UpdateConfig(param);
        }

        /// <summary>
        /// 删除配置
        /// </summary>
        /// <param name="param">DP配置ID</param>
        [AppUri("DeleteConfig")]
        public void DeleteConfig([AppParameter]string param)
        {
            // Deleting an unknown ID does nothing in the service. For a row that is found, its
            // parent ID and order number are passed to the mapper after the delete.
            this.ConfigService.DeleteConfig(param);
        }

        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="param">DP配置ID</param>
        /// <returns>DP配置JSON对象</returns>
        [AppUri("GetConfig")]
        public JToken GetConfig([AppParameter]string param)
        {
            return this.ConfigService.GetConfig(param);
        }

        /// <summary>
        /// 按文件名获取DP配置
        /// </summary>
        /// <param name="param">ParentId:父设备ID，TargeFileName：文件名</param>
        /// <returns>DP配置参数</returns>
        [AppUri("GetConfigByFileName")]
        public JToken GetConfigByFileName([AppParameter] JToken param)
        {
            // The object needs ParentId and TargeFileName. The file name is matched as a prefix,
            // so abc finds a configuration whose file name starts with abc.
            return this.ConfigService.GetConfigByFileName(param);
        }

        /// <summary>
        /// 获取模板配置列表
        /// </summary>
        /// <param name="param">父设备ID</param>
        /// <returns>配置JSON列表</returns>
        [AppUri("GetConfigList")]
        public JArray GetConfigList([AppParameter] string param)
        {
            return this.ConfigService.GetConfigList(param);
        }

        #endregion

        #endregion

    }
}
