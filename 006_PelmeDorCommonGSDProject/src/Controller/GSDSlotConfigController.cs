/*
 * Exposes one query, GetSlotList, under /Config/Project/GSD. It hands its string argument to the
 * SlotService field and returns the service's JArray unchanged.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSD插槽配置控制器
    /// </summary>
    [AppController("/Config/Project/GSD", Description = "GSD插槽配置控制器")]
    public class GSDSlotConfigController
    {
        /// <summary>
        /// GSD插槽配置服务
        /// </summary>
        [AppResource("Project.GSDSlotConfigService", Description ="GSD插槽配置服务")]
        public IGSDSlotConfigService SlotService;

        /// <summary>
        /// 获取插槽列表
        /// </summary>
        /// <param name="param">通用参数，格式{}</param>
        /// <returns>GSD插槽列表</returns>
        [AppUri("GetSlotList", Description = "获取插槽列表")]
        public JArray GetSlotList([AppParameter()]string param)
        {
            // The doc comment gives the argument as an empty JSON object; the string is not parsed
            // here, so any content is passed on as is.
            return SlotService.GetSlotList(param);
        }
    }
}
