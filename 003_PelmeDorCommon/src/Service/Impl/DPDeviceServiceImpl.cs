/*
 * Stores and reads DP devices, turning JSON tokens into DPDeviceEntity rows and rows back into
 * JObject or JArray. There is no update method; devices are only added, deleted, fetched by key or
 * listed under a parent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// DP设备ImplService服务实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DPDeviceService" },
        Types = new Type[] { typeof(IDPDeviceService) }
    )]
    public class DPDeviceServiceImpl: IDPDeviceService
    {
        // This public field is not assigned here; it is filled through AppResource before use.
        [AppResource("DPDeviceDbContext")]
        public DPDeviceDbContext DeviceDbContext;

        // Any Id in the JSON is replaced by a new GUID string, which is returned.
        public string AddDevice(JToken param)
        {
            string id = null;
            DPDeviceEntity deviceEntity = param.ToObject<DPDeviceEntity>();
            id = Guid.NewGuid().ToString();
            deviceEntity.Id = id;
            DeviceDbContext.Add(deviceEntity);
            return id;
        }

        // Deletes only the row with this key; this method issues no delete for rows that name it
        // as parent.
        public void DeleteDevice(string param)
        {
            DeviceDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取DP设备（根据DP设备ID）
        /// </summary>
        /// <param name="param">DP设备ID</param>
        /// <returns>找到的DP设备</returns>
        public JToken GetDevice(string param)
        {
            JToken result = null;
            DPDeviceEntity tempEntity = DeviceDbContext.SelectByPrimaryKey(param);
            result = JObject.FromObject(tempEntity);
            return result;
        }

        /// <summary>
        /// 获取DP设备列表（根据DP模块ID）
        /// </summary>
        /// <param name="param">DP模块ID</param>
        /// <returns>找到模块的DP设备列表</returns>
        public JArray GetDeviceList(string param)
        {
            JArray result = null;
            // Devices under the quote-escaped parent ID are sorted by position; a null ID matches
            // parent_id = '', and no rows return null.
            string where = "parent_id = '" + param?.Replace("'", "''") + "' ORDER BY position";
            List<DPDeviceEntity> tempEntityList = DeviceDbContext.SelectByWhere(where);
            if ((tempEntityList != null) && (tempEntityList.Count > 0))
            {
                result = JArray.FromObject(tempEntityList);
            }
            return result;
        }

    }
}
