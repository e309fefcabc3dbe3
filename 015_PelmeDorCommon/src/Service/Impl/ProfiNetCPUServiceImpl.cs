/*
 * Keeps CPU records in a table, turning JSON into ProfiNetCPUEntity objects on the way in and
 * entities back into JSON on the way out. Inserts, deletes and reads go through CPUDbContext,
 * while the PNName change goes through CPUMapper. An empty or null id widens delete to every row
 * and turns a read into a fetch of the first row.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetCPUService", Type = typeof(IProfiNetCPUService))]
    public class ProfiNetCPUServiceImpl : IProfiNetCPUService
    {
        [AppResource("ProfiNetCPUDbContext")]
        public ProfiNetCPUDbContext CPUDbContext;

        [AppResource("ProfiNetCPUMapper")]
        public IProfiNetCPUMapper CPUMapper;

        /// <summary>
        /// Any Id in the incoming JSON is overwritten by a fresh GUID string, which is also what
        /// the caller gets back to address the record later.
        /// </summary>
        public string AddCPU(JToken param) {
            string id = null;
            ProfiNetCPUEntity cPUEntity =param.ToObject<ProfiNetCPUEntity>();
            id = Guid.NewGuid().ToString();
            cPUEntity.Id = id;
            CPUDbContext.Add(cPUEntity);
            return id;
        }

        public void UpdateCPU(JToken param)
        {
            // Keys are matched exactly; a key absent from the JSON gives null, and that null is
            // handed to the mapper unchanged.
            string CPUId = param.Value<string>("CPUId");
            string PNName = param.Value<string>("PNName");
            CPUMapper.UpdateCPU(CPUId, PNName);
        }

        public void DeleteCPU(string param)
        {
            // A null or empty id clears the whole table instead of removing one row.
            if (string.IsNullOrEmpty(param))
            {
                CPUDbContext.DeleteAll();
            }
            else
            {
                CPUDbContext.DeleteByPrimaryKey(param);
            }
        }

        public JToken GetCPU(string param)
        {
            JToken cPUToken = null;
            ProfiNetCPUEntity cPUEntity = null;
            if (string.IsNullOrEmpty(param))
            {
                // With no id given, the first row of SelectAll is used; a null or empty list
                // leaves the result null.
                var cPUList =  CPUDbContext.SelectAll();
                if(cPUList != null && cPUList.Count > 0)
                {
                    cPUEntity = cPUList[0];
                }
            }
            else
            {
                cPUEntity = CPUDbContext.SelectByPrimaryKey(param);
            }
            // Null comes back when no row was found, so callers must check before reading fields.
            if (cPUEntity != null)
            {
                cPUToken = JObject.FromObject(cPUEntity);
            }
            return cPUToken;
        }
    }
}
