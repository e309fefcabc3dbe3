/*
 * Reads the PLC device view through a single mapper call and returns the rows as a JSON array. The
 * parameter is passed to the mapper unchanged, and any filtering or ordering happens there.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBusPLC设备视图服务
    /// </summary>
    [AppService(Names = new string[] { "ModBusPLCDeviceViewService" }, Types = new Type[] { typeof(IModBusPLCDeviceViewService) })]
    public class ModBusPLCDeviceViewServiceImpl : IModBusPLCDeviceViewService
    {
        /// <summary>
        /// ModBusPLC设备视图映射器
        /// </summary>
        [AppResource("ModBusPLCDeviceViewMapper")]
        public IModBusPLCDeviceViewMapper ViewMapper;
        
        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回设备列表</returns>
        public JArray GetDeviceList(string param)
        {
            JArray deviceArray = null;
            // The mapper receives the raw string, so null or an empty value reaches it as given.
            List<ModBusPLCDeviceViewEntity> deviceList = this.ViewMapper.SelectDeviceList(param);
            // If no rows come back, the method returns null rather than an empty array.
            if (deviceList != null && deviceList.Count > 0)
            {
                deviceArray = JArray.FromObject(deviceList);
            }
            return deviceArray;
        }
    }
}
