/*
 * Relays three buffer operations (add, delete and get) to the CacheService field without
 * inspecting or changing their arguments or results. The controller keeps no state of its own. How
 * a buffer is keyed and how long it lives are decided by the service, so whether GetBuffer finds
 * anything after DeleteBuffer with the same id depends entirely on that service.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSD缓存器控制器
    /// </summary>
    [AppController("/Project/GSD/Cacher", Description ="GSD缓存器控制器")]
    public class GSDCacheController
    {
        /// <summary>
        /// GSD缓存服务
        /// </summary>
        [AppResource("Project.GSDCacheService", Description ="GSD缓存服务")]
        public IGSDCacheService CacheService;

        /// <summary>
        /// 将GSD读取到的缓存数据缓冲
        /// </summary>
        /// <param name="param">当前缓存数据</param>
        [AppUri("AddBuffer", Description = "将GSD读取到的缓存数据缓冲")]
        public void AddBuffer([AppParameter()] JToken param)
        {
            // The JToken is handed over as received, with no null or shape check here, and the
            // field must be set first or this throws NullReferenceException.
            CacheService.AddBuffer(param);
        }

        /// <summary>
        /// 删除读取到的GSD缓存数据
        /// </summary>
        /// <param name="param">GSD的ID</param>
        [AppUri("DeleteBuffer", Description = "删除读取到的GSD缓存数据")]
        public void DeleteBuffer([AppParameter()] string param)
        {
            CacheService.DeleteBuffer(param);
        }

        /// <summary>
        /// 获取GSD缓存数据
        /// </summary>
        /// <param name="param">GSD的ID</param>
        /// <returns>GSD缓存数据</returns>
        [AppUri("GetBuffer", Description = "获取GSD缓存数据")]
        public JToken GetBuffer([AppParameter()] string param)
        {
            return CacheService.GetBuffer(param);
        }
    }
}
