/*
 * Stores and reads the property row tied to a parent id. Adding, and the delete and lookup by
 * parent id, go through the DbContext, while updates go through the mapper with fields pulled one
 * by one from the JSON. Each add assigns a fresh GUID key and reports it back.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSPropertyService", Type = typeof(IMBSPropertyService))]
    public class MBSPropertyServiceImpl : IMBSPropertyService
    {
        [AppResource("MBSPropertyDbContext")]
        public MBSPropertyDbContext PropertyDbContext;

        [AppResource("MBSPropertyMapper")]
        public IMBSPropertyMapper PropertyMapper;

        public string AddProperty(JToken param)
        {
            string propertyId = null;

            // Any Id present in the JSON is overwritten by the new GUID below, so the caller
            // cannot choose the key.
            MBSPropertyEntity entity = param.ToObject<MBSPropertyEntity>();
            
            propertyId = Guid.NewGuid().ToString();
            entity.Id = propertyId;
            PropertyDbContext.Add(entity);

            return propertyId;
        }

        public void UpdatePropertyByParentId(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            string byte16Order = param.Value<string>("Byte16Order");
            string byte32Order = param.Value<string>("Byte32Order");
            string byte64Order = param.Value<string>("Byte64Order");
            string stringOrder = param.Value<string>("StringOrder");
            string stringEncode = param.Value<string>("StringEncode");
            // The five settings are passed positionally, so their order here must match the mapper
            // method's parameter order.
            PropertyMapper.UpdatePropertyByParentId(parentId, byte16Order, byte32Order, byte64Order, stringOrder, stringEncode);
        }

        public void DeletePropertyByParentId(string param)
        {
            // Single quotes in the id are doubled before it is placed in the quoted clause, e.g.
            // a'b becomes parent_id = 'a''b'; a null id yields parent_id = ''.
            PropertyDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetPropertyByParentId(string param)
        {
            JToken propertyView = null;
            MBSPropertyEntity entity = PropertyDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            
            // No matching row leaves the result null; only a found entity is converted to a
            // JObject.
            if (entity != null)
            {
                propertyView = JObject.FromObject(entity);
            }

            return propertyView;
        }
    }
}
