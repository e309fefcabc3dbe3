/*
 * Manages PROFINET submodule records through the injected DbContext: adding with a generated GUID
 * key, deleting and reading by that key, and listing the children of a parent. The list query adds
 * an optional virtual-flag filter and sorts by order_number. Lookups return JSON, or null when
 * nothing matches.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 模块数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetSubModuleService", Type = typeof(IProfiNetSubModuleService))]
    public class ProfiNetSubModuleServiceImpl : IProfiNetSubModuleService
    {
        /// <summary>
        /// 注入DAO
        /// </summary>
        [AppResource("ProfiNetSubModuleDbContext")]
        public ProfiNetSubModuleDbContext ModuleDbContext;

        public string AddModule(JToken param)
        {
            string result = null;

            ProfiNetSubModuleEntity entity = param.ToObject<ProfiNetSubModuleEntity>();

            // A fresh GUID string replaces any Id in the incoming JSON. It is returned so the
            // caller can refer to the new submodule.
            result = Guid.NewGuid().ToString();
            entity.Id = result;
            
            this.ModuleDbContext.Add(entity);

            return result;
        }

        public void DeleteModule(string param)
        {
            this.ModuleDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetModule(string param)
        {
            JToken result = null;

            ProfiNetSubModuleEntity entity = this.ModuleDbContext.SelectByPrimaryKey(param);

            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }

        public JArray GetModuleList(JToken param)
        {
            JArray result = null;
            // The parent id is read from the ParentId key. Its single quotes are doubled to keep
            // it inside the literal, and null becomes an empty match, parent_id = ''.
            string parentId = param.Value<string>("ParentId");
            StringBuilder criteria = new StringBuilder("parent_id = '");
            criteria.Append(parentId?.Replace("'", "''"));
            criteria.Append("'");

            // The virtual filter is applied only when IsVirtual is present as a single value. For
            // ParentId m1 and IsVirtual true the clause is parent_id = 'm1' AND is_virtual = TRUE
            // ORDER BY order_number.
            JValue virtualValue = param["IsVirtual"] as JValue;

            if (virtualValue != null)
            {
                bool isVirtual = virtualValue.Value<bool>();

                criteria.Append(" AND is_virtual = ");

                if (isVirtual)
                {
                    criteria.Append("TRUE");
                }
                else
                {
                    criteria.Append("FALSE");
                }
            }

            // The sort clause comes after any filter so that the WHERE conditions stay before
            // ORDER BY.
            criteria.Append(" ORDER BY order_number");

            var list = this.ModuleDbContext.SelectByWhere(criteria.ToString());

            if (list != null && list.Count > 0)
            {
                result = JArray.FromObject(list);
            }

            // No matching rows gives null rather than an empty array.
            if (result != null && result.Count > 0)
            {
                return result;
            }

            return null;
        }
    }
}
