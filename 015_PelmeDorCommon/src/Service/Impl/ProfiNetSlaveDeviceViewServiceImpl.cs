/*
 * Reads PROFINET slave devices through the injected view mapper, as a list selected by one string
 * key or as a single device. They are returned as a JSON array or a JSON object, or as null when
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
    /// PROFINET从站设备只读数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetSlaveDeviceViewService", Type = typeof(IProfiNetSlaveDeviceViewService))]
    public class ProfiNetSlaveDeviceViewServiceImpl : IProfiNetSlaveDeviceViewService
    {
        /// <summary>
        /// 注入设备映射
        /// </summary>
        [AppResource("ProfiNetSlaveDeviceViewMapper")]
        public IProfiNetSlaveDeviceViewMapper DeviceMapper;

        public JArray GetDeviceList(string param)
        {
            JArray result = null;

            var list = this.DeviceMapper.SelectDeviceList(param);

            // Both a null list and a zero-length list leave result null.
            if (list != null && list.Count > 0)
            {
                result = JArray.FromObject(list);
            }

            // The result is that no matching devices produces null rather than an empty array.
            if (result != null && result.Count > 0)
            {
                return result;
            }

            return null;
        }

        public JToken GetDevice(string param)
        {
            JToken result = null;

            ProfiNetSlaveDeviceViewEntity entity = this.DeviceMapper.SelectDevice(param);

            // A missing device is reported as null instead of an empty JSON object.
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
