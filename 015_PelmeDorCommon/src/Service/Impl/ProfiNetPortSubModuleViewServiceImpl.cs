/*
 * Reads PROFINET port submodules through the injected view mapper, as a list selected by one
 * string key or as a single record. They are returned as a JSON array or a JSON object, or as null
 * when nothing is found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet端口子模块只读数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetPortSubModuleViewService", Type = typeof(IProfiNetPortSubModuleViewService))]
    public class ProfiNetPortSubModuleViewServiceImpl : IProfiNetPortSubModuleViewService
    {
        /// <summary>
        /// 注入模块映射
        /// </summary>
        [AppResource("ProfiNetPortSubModuleViewMapper")]
        public IProfiNetPortSubModuleViewMapper ModuleMapper;

        public JArray GetModuleList(string param)
        {
            JArray result = null;

            var list = this.ModuleMapper.SelectModuleList(param);

            // A null or empty list from the mapper leaves result null and skips the conversion.
            if (list != null && list.Count > 0)
            {
                result = JArray.FromObject(list);
            }

            // Callers therefore receive null, not an empty array, when no port submodules match.
            if (result != null && result.Count > 0)
            {
                return result;
            }

            return null;
        }

        public JToken GetModule(string param)
        {
            JToken result = null;

            // The key is passed to the mapper unchanged. A null entity gives a null result.
            ProfiNetPortSubModuleViewEntity entity = this.ModuleMapper.SelectModule(param);

            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
