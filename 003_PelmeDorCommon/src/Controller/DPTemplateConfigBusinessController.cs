/*
 * Exposes the DP template configuration business service under /Business/DP/Template, apart from
 * the plain /DP/Template data routes. Each action forwards its parameter unchanged to the injected
 * IDPTemplateConfigBusinessService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// CFM模板DP配置业务控制器
    /// </summary>
    [AppController("/Business/DP/Template")]
    public class DPTemplateConfigBusinessController
    {

        #region 系统资源

        /// <summary>
        /// 绑定DP配置业务服务
        /// </summary>
        [AppResource("DPTemplateConfigBusinessService")]
        public IDPTemplateConfigBusinessService ConfigService;

        #endregion

        #region Web服务

        #region IDPTemplateConfigBusinessService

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
        /// 更新配置列表
        /// </summary>
        /// <param name="param">配置JSON列表数组</param>
        [AppUri("UpdateConfigList")]
        public void UpdateConfigList([AppParameter] JArray param)
        {
            // This takes a whole JSON array. It is the only action in these controllers that
            // accepts an array instead of a single object or ID.
            this.ConfigService.UpdateConfigList(param);
        }

        /// <summary>
        /// 删除DP配置
        /// </summary>
        /// <param name="param">DP配置ID</param>
        [AppUri("DeleteConfig")]
        public void DeleteConfig([AppParameter] string param)
        {
            this.ConfigService.DeleteConfig(param);
        }


        #endregion

        #endregion

    }
}
