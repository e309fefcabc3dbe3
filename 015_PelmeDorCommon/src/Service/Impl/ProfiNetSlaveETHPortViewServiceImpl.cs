/*
 * Looks up the Ethernet port record of a PROFINET slave device by its parent id through the
 * injected view mapper. It returns the record as a JSON object, or null when the mapper yields no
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
    /// PROFINET从站以太网端口只读数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetSlaveETHPortViewService", Type = typeof(IProfiNetSlaveETHPortViewService))]
    public class ProfiNetSlaveETHPortViewServiceImpl : IProfiNetSlaveETHPortViewService
    {
        /// <summary>
        /// 注入以太网端口映射
        /// </summary>
        [AppResource("ProfiNetSlaveETHPortViewMapper")]
        public IProfiNetSlaveETHPortViewMapper PortMapper;

        public JToken GetPortByParentId(string param)
        {
            JToken result = null;

            ProfiNetSlaveETHPortViewEntity entity = this.PortMapper.SelectPortByParentId(param);

            // Callers must treat a null return as "no port recorded for this parent".
            if (entity != null)
            {
                // Newtonsoft's default serializer turns the entity's public properties into the
                // JSON keys.
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
