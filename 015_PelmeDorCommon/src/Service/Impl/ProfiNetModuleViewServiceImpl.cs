/*
 * Reads PROFINET modules through the injected view mapper, as a list selected by one string key or
 * as a single record. Results come back as a JSON array or a JSON object. Both return null when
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
    /// ProfiNet模块只读数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetModuleViewService", Type = typeof(IProfiNetModuleViewService))]
    public class ProfiNetModuleViewServiceImpl : IProfiNetModuleViewService
    {
        /// <summary>
        /// 注入模块映射
        /// </summary>
        [AppResource("ProfiNetModuleViewMapper")]
        public IProfiNetModuleViewMapper ModuleMapper;

        public JArray GetModuleList(string param)
        {
            JArray result = null;

            var list = this.ModuleMapper.SelectModuleList(param);

            // Both a null list and an empty list leave result null.
            if (list != null && list.Count > 0)
            {
                result = JArray.FromObject(list);
            }

            // Callers thus see null rather than an empty array when there are no modules.
            if (result != null && result.Count > 0)
            {
                return result;
            }

            return null;
        }

        public JToken GetModule(string param)
        {
            JToken result = null;

            ProfiNetModuleViewEntity entity = this.ModuleMapper.SelectModule(param);

            // A missing module is reported as null, not as an empty JObject.
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
