/*
 * Keeps ModBus property rows that are tied to a parent id. Adding, deleting and reading go through
 * the database context, while the bulk field update goes through the mapper with eight values
 * taken from the JSON. Delete, read and update all select rows by parent id. Only the add path
 * looks rows up by their own generated id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBus属性服务
    /// </summary>
    [AppService(Name = "ModBusPropertyService", Type = typeof(IModBusPropertyService))]
    public class ModBusPropertyServiceImpl : IModBusPropertyService
    {
        /// <summary>
        /// ModBus属性数据库上下文
        /// </summary>
        [AppResource("ModBusPropertyDbContext")]
        public ModBusPropertyDbContext PropertyDbContext;

        /// <summary>
        /// ModBus属性映射器
        /// </summary>
        [AppResource("ModBusPropertyMapper")]
        public IModBusPropertyMapper PropertyMapper;

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回属性Id</returns>
        public string AddProperty(JToken param)
        {
            string propertyId = null;
            ModBusPropertyEntity property = param.ToObject<ModBusPropertyEntity>();
            // The GUID always replaces any Id in the input, and the caller gets it back as the new
            // key.
            propertyId = Guid.NewGuid().ToString();
            property.Id = propertyId;
            this.PropertyDbContext.Add(property);
            return propertyId;
        }

        /// <summary>
        /// 根据父级Id修改属性
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdatePropertyByParentId(JToken param)
        {
            // Each missing key in the JSON becomes null; all eight values are then passed in a
            // single mapper call, in this order.
            string parentId = param.Value<string>("ParentId");
            string byte16Order = param.Value<string>("Byte16Order");
            string byte32Order = param.Value<string>("Byte32Order");
            string byte64Order = param.Value<string>("Byte64Order");
            string stringOrder = param.Value<string>("StringOrder");
            string stringEncode = param.Value<string>("StringEncode");
            string writeSingleCoilCode = param.Value<string>("WriteSingleCoilCode");
            string writeSingleHoldCode = param.Value<string>("WriteSingleHoldCode");
            this.PropertyMapper.UpdatePropertyByParentId(parentId, byte16Order, byte32Order,
                byte64Order, stringOrder, stringEncode, writeSingleCoilCode, writeSingleHoldCode);
        }

        /// <summary>
        /// 根据父级Id删除属性
        /// </summary>
        /// <param name="param">参数</param>
        public void DeletePropertyByParentId(string param)
        {
            // Every row whose parent_id matches is removed, not just one; a null parent becomes ''
            // and quotes are doubled.
            this.PropertyDbContext.DeleteByWhere("parent_id = '" + (param ?? string.Empty).Replace("'", "''") + "'");
        }

        /// <summary>
        /// 根据父级Id获取属性
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回属性</returns>
        public JToken GetPropertyByParentId(string param)
        {
            JToken property = null;
            // Only one entity is asked for even if several rows share the parent.
            ModBusPropertyEntity propertyInfo = this.PropertyDbContext.SelectOneByWhere("parent_id = '" + (param ?? string.Empty).Replace("'", "''") + "'");
            // No matching row gives null, which guards JObject.FromObject from receiving a null
            // value.
            if (propertyInfo != null)
            {
                property = JObject.FromObject(propertyInfo);
            }
            return property;
        }
    }
}
