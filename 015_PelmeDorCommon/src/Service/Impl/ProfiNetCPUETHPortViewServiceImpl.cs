/*
 * Looks up the Ethernet port record of a PROFINET master CPU by its parent id through the injected
 * read-only view mapper. It returns the record as a JSON object, or null when the mapper yields no
 * entity.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET主站CPU以太网端口只读数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetCPUETHPortViewService", Type = typeof(IProfiNetCPUETHPortViewService))]
    public class ProfiNetCPUETHPortViewServiceImpl : IProfiNetCPUETHPortViewService
    {
        /// <summary>
        /// 注入以太网端口映射
        /// </summary>
        [AppResource("ProfiNetCPUETHPortViewMapper")]
        public IProfiNetCPUETHPortViewMapper PortMapper;

        public JToken GetPortByParentId(string param)
        {
            JToken result = null;

            ProfiNetCPUETHPortViewEntity entity = this.PortMapper.SelectPortByParentId(param);

            // A null result passes straight through, so callers must treat null as "no port for
            // this parent" rather than expecting an empty object.
            if (entity != null)
            {
                // JObject.FromObject uses Newtonsoft's default serializer, so the entity's public
                // property names become the JSON keys callers read.
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
