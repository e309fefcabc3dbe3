/*
 * Keeps controller (CPU) records. It adds and deletes them by id through CPUDbContext, updates
 * chosen fields through ICPUMapper, and returns one record as JSON. The update methods read named
 * JSON fields and pass them on, so a missing key reaches the mapper as null or, for OPCUAEnable,
 * as false.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "CPUService", Type = typeof(ICPUService))]
    public class CPUServiceImpl: ICPUService
    {
        [AppResource("CPUDbContext")]
        public CPUDbContext CPUDbContext;

        [AppResource("CPUMapper")]
        public ICPUMapper CPUMapper;

        public string AddCPU(JToken param)
        {
            string id = null;
            CPUEntity entity = param.ToObject<CPUEntity>();

            // Any Id in the JSON is replaced with a new GUID, which is returned.
            id = Guid.NewGuid().ToString();
            entity.Id = id;
            CPUDbContext.Add(entity);
            return id;
        }

        public void UpdateCPU(JToken param)
        {
            // Every field is passed even when absent, so the mapper receives null for a missing
            // Name or Description.
            string CPUId = param.Value<string>("CPUId");
            string Name = param.Value<string>("Name");
            bool OPCUAEnable = param.Value<bool>("OPCUAEnable");
            string Description = param.Value<string>("Description");
            CPUMapper.UpdateCPU(CPUId, Name, OPCUAEnable, Description);
        }

        public void UpdateIPAddress(JToken param)
        {
            string CPUId = param.Value<string>("CPUId");
            string IPAddress = param.Value<string>("IPAddress");
            CPUMapper.UpdateIPAddress(CPUId, IPAddress);
        }

        public void DeleteCPU(string param)
        {
            CPUDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetCPU(string param)
        {
            JToken tk = null;
            CPUEntity entity = null;
            // With no id given, the always-true condition 1 = 1 lets SelectOneByWhere pick a row
            // without knowing its id.
            if (string.IsNullOrEmpty(param))
            {
                entity = CPUDbContext.SelectOneByWhere("1 = 1");
            }
            else
            {
                entity = CPUDbContext.SelectByPrimaryKey(param);
            }
            // Null when no matching CPU is found.
            if (entity != null)
            {
                tk = JObject.FromObject(entity);
            }
            return tk;
        }
    }
}
