/*
 * Reads PROFINET submodules through the injected view mapper, as a list selected by one string key
 * or as a single record. They are returned as a JSON array or a JSON object, or as null when
 * nothing is found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet子模块只读数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetSubModuleViewService", Type = typeof(IProfiNetSubModuleViewService))]
    public class ProfiNetSubModuleViewServiceImpl : IProfiNetSubModuleViewService
    {
        /// <summary>
        /// 注入模块视图映射
        /// </summary>
        [AppResource("ProfiNetSubModuleViewMapper")]
        public IProfiNetSubModuleViewMapper ModuleMapper;

        public JArray GetModuleList(string param)
        {
            JArray result = null;

            var list = this.ModuleMapper.SelectModuleList(param);

            // A null or empty list from the mapper leaves result null.
            if (list != null && list.Count > 0)
            {
                result = JArray.FromObject(list);
            }

            // Callers thus get null, never an empty array, when no submodules match.
            if (result != null && result.Count > 0)
            {
                return result;
            }

            return null;
        }

        public JToken GetModule(string param)
        {
            JToken result = null;

            ProfiNetSubModuleViewEntity entity = this.ModuleMapper.SelectModule(param);

            // A missing submodule yields null rather than an empty JObject.
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
