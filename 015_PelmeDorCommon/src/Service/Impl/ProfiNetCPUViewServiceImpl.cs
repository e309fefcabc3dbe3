/*
 * Fetches one PROFINET master CPU record through the injected view mapper, keyed by the given
 * string, and returns it as a JSON object. It returns null when nothing is found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET主站CPU只读数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetCPUViewService", Type = typeof(IProfiNetCPUViewService))]
    public class ProfiNetCPUViewServiceImpl : IProfiNetCPUViewService
    {
        /// <summary>
        /// 注入CPU映射
        /// </summary>
        [AppResource("ProfiNetCPUViewMapper")]
        public IProfiNetCPUViewMapper CPUMapper;

        public JToken GetCPU(string param)
        {
            JToken result = null;

            ProfiNetCPUViewEntity entity = this.CPUMapper.SelectCPU(param);

            // No entity yields null instead of an empty JObject, so callers test for null to
            // detect a missing CPU.
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
