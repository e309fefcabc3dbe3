/*
 * Routes /Business/ChannelGroup requests to the injected service registered as
 * ChannelGroupBusinessService. In this document that service is ChannelGroupBusinessServiceImpl,
 * which adds, updates and deletes extension modules through the database module. Parameters and
 * results pass through unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// 智能IOC模块
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/Business/ChannelGroup")]
    public class ChannelGroupBusinessController
    {
        /// <summary>
        /// 智能IOC模块业务服务
        /// </summary>
        [AppResource("ChannelGroupBusinessService")]
        public IChannelGroupBusinessService ModuleService;

        /// <summary>
        /// 添加智能IOC模块（可带通道）
        /// </summary>
        /// <param name="param">智能IOC模块</param>
        /// <returns>新增智能IOC模块标识</returns>
        [AppUri("AddModuleByName")]
        public string AddModuleByName([AppParameter]JToken param)
        {
            // The service's AddModuleByName looks up the named module's port data and allocates a
            // memory pointer. It fills in category, model and address fields before inserting and
            // returns the new Id.
            return ModuleService.AddModuleByName(param);
        }


        /// <summary>
        /// 添加智能IOC模块（不带通道）
        /// </summary>
        /// <param name="param">智能IOC模块</param>
        /// <returns>新增智能IOC模块标识</returns>
        [AppUri("AddModule")]
        public string AddModule([AppParameter]JToken param)
        {
            // The service's AddModule stores the object exactly as received, with no pointer
            // allocation and no filled-in fields.
            return ModuleService.AddModule(param);
        }

        /// <summary>
        /// 修改智能IOC模块（可带通道）
        /// </summary>
        /// <param name="param">智能IOC模块</param>
        [AppUri("UpdateModule")]
        public void UpdateModule([AppParameter]JToken param)
        {
            ModuleService.UpdateModule(param);
        }

        /// <summary>
        /// 删除智能IOC模块（包含通道）
        /// </summary>
        /// <param name="param">智能IOC模块标识</param>
        [AppUri("DeleteModule")]
        public void DeleteModule([AppParameter]string param)
        {
            // Only the module identifier string is passed on.
            ModuleService.DeleteModule(param);
        }

    }
}
