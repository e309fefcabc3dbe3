/*
 * Stores interface submodules as ordered children of a parent record. AddModule maps JSON onto an
 * entity, assigns a new GUID and saves it via ModuleDbContext. GetModuleList returns a parent's
 * submodules sorted by order_number, GetModule and DeleteModule work by the GUID key, and
 * GetModuleByGSDId picks one child of a parent by gsd_id. Every condition is assembled as SQL text
 * with single quotes doubled by SqlText.Escape, and reads give null instead of an empty result.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDInterfaceSubModuleService", Type = typeof(IGSDInterfaceSubModuleService))]
    /// <summary>
    /// GSD接口子模块处理
    /// </summary>
    public class GSDInterfaceSubModuleServiceImpl : IGSDInterfaceSubModuleService
    {
        /// <summary>
        /// Never assigned in this class, so it has to be populated externally before use.
        /// </summary>
        [AppResource("Project.GSDInterfaceSubModuleDbContext")]
        public GSDInterfaceSubModuleDbContext ModuleDbContext;

        /// <summary>
        /// 添加接口子模块
        /// </summary>
        /// <param name="param">接口子模块</param>
        /// <returns>添加数据ID</returns>
        public string AddModule(JToken param)
        {
            string id = null;
            // 模块组装
            GSDInterfaceSubModuleEntity inputData = param.ToObject<GSDInterfaceSubModuleEntity>();
            // Overwrites any Id in the JSON; callers must keep the returned value to fetch or
            // delete the module later.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加模块数据
            ModuleDbContext.Add(inputData);
            // 添加数据成功，返回模块数据主键
            return id;
        }

        /// <summary>
        /// 获得接口子模块列表
        /// </summary>
        /// <param name="param">父ID</param>
        /// <returns>接口子模块列表</returns>
        public JArray GetModuleList(string param)
        {
            // The ORDER BY clause is part of the condition string, so parent p1 produces parent_id
            // = 'p1' ORDER BY order_number.
            JArray json = null;
            // 获得接口子模块数据
            var list = ModuleDbContext.SelectByWhere("parent_id = '" + SqlText.Escape(param) + "' ORDER BY order_number");
            // A parent with no submodules returns null, not an empty JArray.
            if (list != null && list.Count > 0) {
                json = JArray.FromObject(list);
            }
            return json;
        }

        /// <summary>
        /// 获得接口子模块
        /// </summary>
        /// <param name="param">ModuleID</param>
        /// <returns>接口子模块</returns>
        public JToken GetModule(string param)
        {
            JToken json = null;
            // 获得接口子模块数据
            GSDInterfaceSubModuleEntity data = ModuleDbContext.SelectByPrimaryKey(param);
            // Null is returned when the key is not found.
            if(data != null) {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 根据gsd_id获得Module
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>接口子模块</returns>
        public JToken GetModuleByGSDId(JToken param)
        {
            JToken json = null;
            // A missing ParentId or GSDId key yields null; Escape keeps it null and
            // StringBuilder.Append(null) appends nothing, so the value is matched against an empty
            // string.
            string parentId = param.Value<string>("ParentId");
            string gsdId = param.Value<string>("GSDId");
            // With ParentId p1 and GSDId m'2 the finished text is parent_id = 'p1' AND gsd_id =
            // 'm''2'.
            StringBuilder builder = new StringBuilder("parent_id = '");
            builder.Append(SqlText.Escape(parentId));
            builder.Append("' AND gsd_id = '");
            builder.Append(SqlText.Escape(gsdId));
            builder.Append("'");
            GSDInterfaceSubModuleEntity data = ModuleDbContext.SelectOneByWhere(builder.ToString());
            // Only one matching row is converted; null is returned when none matches.
            if (data != null)
            {
                json = JObject.FromObject(data);
            }
            return json;
        }


        /// <summary>
        /// 删除Module
        /// </summary>
        /// <param name="param">ModuleID</param>
        public void DeleteModule(string param)
        {
            // 删除接口子模块数据
            ModuleDbContext.DeleteByPrimaryKey(param);
        }
    }
}
