/*
 * Stores and reads ModBus storage areas that belong to a parent. New areas get a generated GUID
 * key, single reads use the primary key, and lookups and lists filter on parent_id. The name
 * lookup also filters on name. Results are converted from entities to JSON, and empty lookups give
 * null.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.DataBase;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBus存储区域服务
    /// </summary>
    [AppService(Names = new string[] { "ModBusStorageAreaService" }, Types = new Type[] { typeof(IModBusStorageAreaService) })]
    public class ModBusStorageAreaServiceImpl : IModBusStorageAreaService
    {
        /// <summary>
        /// ModBus存储区域数据库上下文
        /// </summary>
        [AppResource("ModBusStorageAreaDbContext")]
        public ModBusStorageAreaDbContext AreaDbContext;

        /// <summary>
        /// 添加区域
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回区域Id</returns>
        public string AddArea(JToken param)
        {
            string areaId = null;
            ModBusStorageAreaEntity area = param.ToObject<ModBusStorageAreaEntity>();
            areaId = Guid.NewGuid().ToString();
            // Any Id the caller supplied is discarded in favour of the new GUID, which is also the
            // return value.
            area.Id = areaId;
            this.AreaDbContext.Add(area);
            return areaId;
        }

        /// <summary>
        /// 获取区域
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回区域</returns>
        public JToken GetArea(string param)
        {
            JToken area = null;
            ModBusStorageAreaEntity areaInfo = this.AreaDbContext.SelectByPrimaryKey(param);
            area = JObject.FromObject(areaInfo);
            return area;
        }
        
        /// <summary>
        /// 根据名称获取区域
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回区域</returns>
        public JToken GetAreaByName(JToken param)
        {
            // Missing ParentId or Name keys give null, and null is then turned into an empty
            // string in the clause.
            string parentId = param.Value<string>("ParentId");
            string name = param.Value<string>("Name");
            JToken area = null;
            // Both values are escaped by doubling single quotes; parent p1 and name A'1 produce
            // parent_id = 'p1' AND name = 'A''1'.
            ModBusStorageAreaEntity areaInfo = this.AreaDbContext.SelectOneByWhere(
                "parent_id = '" + (parentId ?? string.Empty).Replace("'", "''") + "' AND name = '" + (name ?? string.Empty).Replace("'", "''") + "'");
            // If there is no match, the method returns null instead of passing null to FromObject.
            if (areaInfo != null)
            {
                area = JObject.FromObject(areaInfo);
            }
            return area;
        }

        /// <summary>
        /// 获取区域列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回区域列表</returns>
        public JArray GetAreaList(string param)
        {
            JArray areaArray = null;
            // There is no ORDER BY clause, so the order of the list is not defined here.
            List<ModBusStorageAreaEntity> areaList = this.AreaDbContext.SelectByWhere("parent_id = '" + (param ?? string.Empty).Replace("'", "''") + "'");
            if (areaList != null && areaList.Count > 0)
            {
                areaArray = JArray.FromObject(areaList);
            }
            return areaArray;
        }
    }
}
