/*
 * Inserts records with a fresh GUID id, which is returned, and reads one record back as JSON
 * either by primary key or by parent id. Both reads give null when nothing is found.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Types = new Type[] { typeof(ILOCService) }, Names = new string[] { "LOCService" })]
    public class LOCServiceImpl : ILOCService
    {
        [AppResource("LOCDbContext")]
        public LOCDbContext LOCDbContext = null;

        public string AddIOC(JToken param)
        {
            string id = null;
            LOCEntity iocEntity = param.ToObject<LOCEntity>();
            id = Guid.NewGuid().ToString();
            // Any Id from the JSON is overwritten.
            iocEntity.Id = id;
            this.LOCDbContext.Add(iocEntity);
            return id;
        }

        public JToken GetIOC(string param)
        {
            JToken jToken = null;
            var iocEntity = this.LOCDbContext.SelectByPrimaryKey(param);
            if (iocEntity != null)
            {
                jToken = JObject.FromObject(iocEntity);
            }
            return jToken;
        }

        public JToken GetIOCByParentId(string param)
        {
            JToken jToken = null;
            // Null becomes empty and single quotes are doubled; for example "a'b" becomes "a''b".
            string parentId = (param ?? string.Empty).Replace("'", "''");
            // Only one entity is returned even if several rows share the parent; the choice is
            // made by SelectOneByWhere.
            var iocEntity = this.LOCDbContext.SelectOneByWhere("parent_id = '"+ parentId + "'");
            if (iocEntity !=null)
            {
                jToken = JObject.FromObject(iocEntity);
            }
            return jToken;
        }
    }
}
