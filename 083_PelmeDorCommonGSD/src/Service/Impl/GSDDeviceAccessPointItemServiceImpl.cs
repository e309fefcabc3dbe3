/*
 * Stores and reads access-point device items through GSDDeviceAccessPointItemDbContext, with JSON
 * tokens in and out. AddDevice assigns a new GUID as the id and returns it. GetDevice and
 * DeleteDevice use that id as the primary key, and GetDeviceList fetches every item under a
 * parent_id. Entities are turned into a JObject or a JArray, and a lookup that finds nothing
 * returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDDeviceAccessPointItemService", Type = typeof(IGSDDeviceAccessPointItemService))]
    public class GSDDeviceAccessPointItemServiceImpl : IGSDDeviceAccessPointItemService
    {
        /// <summary>
        /// 接入点设备对象操作类
        /// </summary>
        [AppResource("GSDDeviceAccessPointItemDbContext")]
        public GSDDeviceAccessPointItemDbContext DeviceDbContext;

        /// <summary>
        /// 新增接入点设备接口
        /// </summary>
        /// <param name="param">新增的设备  ParentId IsFix DataTypeValue OrderNumber Name </param>
        /// <returns>新增的设备编号</returns>
        public string AddDevice(JToken param)
        {
            string result = null;

            // Any Id supplied in the token is overwritten by the generated GUID, which is the key
            // later passed to GetDevice and DeleteDevice.
            GSDDeviceAccessPointItemEntity device = param.ToObject<GSDDeviceAccessPointItemEntity>();
            //由于编号非自增，设置一个uuid
            result = Guid.NewGuid().ToString();
            device.Id = result;
            DeviceDbContext.Add(device);

            return result;
        }

        /// <summary>
        /// 获取接入点设备列表接口
        /// </summary>
        /// <param name="param">父级ID</param>
        /// <returns>接入点设备列表 DeviceId ParentId IsFix DataTypeValue OrderNumber Name </returns>
        public JArray GetDeviceList(string param)
        {
            JArray result = null;

            // No ORDER BY is given, so items are not sorted by OrderNumber here; a null parent id
            // becomes parent_id = ''.
            List<GSDDeviceAccessPointItemEntity> devices = DeviceDbContext.SelectByWhere("parent_id = '" + EscapeSql(param) + "'");
            // No matching items leaves result null rather than an empty JArray.
            if (devices != null && devices.Count > 0)
            {
                result = JArray.FromObject(devices);
            }

            return result;
        }

        /// <summary>
        /// 获取接入点设备接口
        /// </summary>
        /// <param name="param">设备匹配编号</param>
        /// <returns>接入点设备 DeviceId ParentId IsFix DataTypeValue OrderNumber Name </returns>
        public JToken GetDevice(string param)
        {
            JToken result = null;
            // param is the GUID returned by AddDevice.
            GSDDeviceAccessPointItemEntity device = DeviceDbContext.SelectByPrimaryKey(param);
            if (device != null)
            {
                result = JObject.FromObject(device);
            }

            return result;
        }

        /// <summary>
        /// 删除接入点设备接口
        /// </summary>
        /// <param name="param">设备匹配编号</param>
        public void DeleteDevice(string param)
        {
            DeviceDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value such as X'1 becomes X''1 inside the quoted
            // literal; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
