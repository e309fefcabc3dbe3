/*
 * Updates a slave device. UpdateDevcie reads DeviceId, Name and Description from the JSON object
 * and passes them to the injected IProfiNetSlaveDeviceRefreshMapper's UpdateDevice, which writes
 * the change.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Runtime.Serialization.Json;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Service;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET从站设备刷新接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetSlaveDeviceRefreshService",
        Type = typeof(IProfiNetSlaveDeviceRefreshService)
    )]
    public class ProfiNetSlaveDeviceRefreshServiceImpl : IProfiNetSlaveDeviceRefreshService
    {
        #region Spring托管

        /// <summary>
        /// PROFINET从站设备刷新数据库映射文件
        /// </summary>
        [AppResource("ProfiNetSlaveDeviceRefreshMapper")]
        public IProfiNetSlaveDeviceRefreshMapper DeviceMapper;

        #endregion

        /// <summary>
        /// 刷新设备
        /// </summary>
        /// <param name="param">传入参数为设备ID、名称和描述</param>
        public void UpdateDevcie(JToken param)
        {
            // Keys are matched exactly. An absent key yields null, and no check is made before the
            // mapper call.
            string deviceId = param.Value<string>("DeviceId");
            string name = param.Value<string>("Name");
            string description = param.Value<string>("Description");
            DeviceMapper.UpdateDevice(deviceId, name, description);
        }
    }
}
