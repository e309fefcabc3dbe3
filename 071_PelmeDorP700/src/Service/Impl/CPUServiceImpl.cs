/*
 * Reads and writes CPU records through two injected data objects: CPUDbContext for whole-entity
 * insert, update and selection, and ICPUMapper for a targeted IP address update and for deletion.
 * Incoming JSON is either turned into a CPUEntity or read field by field, and outgoing entities
 * are turned back into JSON. When GetCPU is given no id, it looks up a CPU with status 1 instead.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// CPU数据服务
    /// </summary>
    [AppService(
        Names = new string[] { "CPUService" },
        Types = new Type[] { typeof(ICPUService) }
    )]
    public class CPUServiceImpl : ICPUService
    {
        /* CPU数据上下文对象 */
        [AppResource("CPUDbContext")]
        public CPUDbContext CPUDbContext;

        /* CPU数据映射器 */
        [AppResource("CPUMapper")]
        public ICPUMapper CPUMapper;

        /// <summary>
        /// 添加CPU
        /// </summary>
        /// <param name="param">CPU</param>
        /// <returns>ID</returns>
        public string AddCPU(JToken param)
        {
            string id = null;
            CPUEntity cpu = param.ToObject<CPUEntity>();
            // The new GUID replaces any Id in the input and is the value returned to the caller.
            id = Guid.NewGuid().ToString();
            cpu.Id = id;
            CPUDbContext.Add(cpu);

            return id;
        }

        /// <summary>
        /// 更新CPU
        /// </summary>
        /// <param name="param">CPU</param>
        public void UpdateCPU(JToken param)
        {
            CPUEntity cpu = param.ToObject<CPUEntity>();
            CPUDbContext.Update(cpu);
        }

        /// <summary>
        /// 更新CPU的IP地址
        /// </summary>
        /// <param name="param">CPU</param>
        public void UpdateIPAddress(JToken param)
        {
            // Fields are read by their JSON names DeviceId and IPAddress; a missing field reaches
            // the mapper as null.
            string deviceId = param.Value<string>("DeviceId");
            string ipAddress = param.Value<string>("IPAddress");
            CPUMapper.UpdateIPAddress(deviceId, ipAddress);
        }

        /// <summary>
        /// 删除CPU
        /// </summary>
        public void DeleteCPU(string param)
        {
            CPUMapper.DeleteCPU(param);
        }

        /// <summary>
        /// 查询单个CPU
        /// </summary>
        /// <param name="param">CPU的ID</param>
        /// <returns>CPU实体</returns>
        public JToken GetCPU(string param)
        {
            JToken cpu = null;
            CPUEntity entity = null;
            // A null or empty id selects a row with status = 1 instead of doing a key lookup, so
            // GetCPU(null) returns a CPU with that status, or null if none exists.
            if (string.IsNullOrEmpty(param))
            {
                entity = CPUDbContext.SelectOneByWhere("status = 1");
            }
            else
            {
                entity = CPUDbContext.SelectByPrimaryKey(param);
            }
           
            // FromObject needs a non-null entity, so a missing row makes the method return null.
            if(entity != null)
            {
                cpu = JObject.FromObject(entity);
            }
            return cpu;
        }
    }
}
