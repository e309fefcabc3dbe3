/*
 * Reads PROFINET interface submodules through the injected view mapper, either as a list selected
 * by one string key or as a single record. The list is returned as a JSON array and the single
 * record as a JSON object. Both return null when nothing is found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet接口子模块只读数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetInterfaceSubModuleViewService", Type = typeof(IProfiNetInterfaceSubModuleViewService))]
    public class ProfiNetInterfaceSubModuleViewServiceImpl : IProfiNetInterfaceSubModuleViewService
    {
        /// <summary>
        /// 注入模块映射
        /// </summary>
        [AppResource("ProfiNetInterfaceSubModuleViewMapper")]
        public IProfiNetInterfaceSubModuleViewMapper ModuleMapper;

        public JArray GetModuleList(string param)
        {
            JArray result = null;

            var list = this.ModuleMapper.SelectModuleList(param);

            // A null or empty list from the mapper leaves result null, which skips the conversion.
            if (list != null && list.Count > 0)
            {
                result = JArray.FromObject(list);
            }

            // The net effect is that callers get null, never an empty array, when no submodules
            // match.
            if (result != null && result.Count > 0)
            {
                return result;
            }

            return null;
        }

        public JToken GetModule(string param)
        {
            JToken result = null;

            // The single-record lookup passes the key straight to the mapper. A null entity yields
            // a null result.
            ProfiNetInterfaceSubModuleViewEntity entity = this.ModuleMapper.SelectModule(param);

            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
