/*
 * Stores DP template devices through an injected database context, turning JSON into
 * DPTemplateDeviceEntity rows and rows back into JSON. Adding a device assigns it a fresh GUID.
 * Fetches return null when nothing is found, and the list is filtered by parent ID and sorted by
 * position.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// DP模板设备配置数据服务实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DPTemplateDeviceService" },
        Types = new Type[] { typeof(IDPTemplateDeviceService) }
    )]
    public class DPTemplateDeviceServiceImpl : IDPTemplateDeviceService
    {

        #region 绑定声明

        /// <summary>
        /// 绑定DP模板设备配置数据库上下文
        /// </summary>
        [AppResource("DPTemplateDeviceDbContext")]
        public DPTemplateDeviceDbContext DeviceDbContext;

        #endregion

        #region 公开接口

        #region IDPTemplateDeviceService

        /// <summary>
        /// 增加设备
        /// </summary>
        /// <param name="param">设备JSON对象</param>
        /// <returns>设备ID</returns>
        public string AddDevice(JToken param)
        {
            // 构造设备实体
            string deviceId = null;
            // Any Id in the JSON is overwritten with a new GUID before the device is saved.
            DPTemplateDeviceEntity deviceEntity = param.ToObject<DPTemplateDeviceEntity>();
            // 生成新ID
            deviceId = Guid.NewGuid().ToString();
            deviceEntity.Id = deviceId;
            // 执行数据库操作
            this.DeviceDbContext.Add(deviceEntity);
            return deviceId;
        }

        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="param">设备ID</param>
        public void DeleteDevice(string param)
        {
            // The row is deleted by key without being read first, and no reordering follows,
            // unlike DeleteConfig in the template configuration service.
            this.DeviceDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取设备
        /// </summary>
        /// <param name="param">设备ID</param>
        /// <returns>设备JSON对象</returns>
        public JToken GetDevice(string param)
        {
            JToken deviceJson = null;
            DPTemplateDeviceEntity deviceEntity = this.DeviceDbContext.SelectByPrimaryKey(param);
            if (deviceEntity != null)
            {
                deviceJson = JObject.FromObject(deviceEntity);
            }
            return deviceJson;
        }

        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <param name="param">配置ID</param>
        /// <returns>设备JSON数组</returns>
        public JArray GetDeviceList(string param)
        {
            JArray deviceList = null;
            // Single quotes are doubled here the same way EscapeSql does it in the configuration
            // service, and a null ID gives parent_id = ''.
            string parentId = param == null ? null : param.Replace("'", "''");
            // With parent ID d1 the text is parent_id = 'd1' ORDER BY position, so the sort order
            // travels inside the where text.
            List<DPTemplateDeviceEntity> deviceEntity = this.DeviceDbContext.SelectByWhere("parent_id = '" + parentId + "' ORDER BY position");
            if (deviceEntity != null && deviceEntity.Count > 0)
            {
                // An empty result also ends in null, so callers check for null rather than for an
                // empty array.
                deviceList = JArray.FromObject(deviceEntity);
            }
            return deviceList;
        }

        #endregion

        #endregion

    }
}
