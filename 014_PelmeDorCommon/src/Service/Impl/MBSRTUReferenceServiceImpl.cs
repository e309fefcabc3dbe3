/*
 * Links a parent id to a data id in one reference row. Add stores the JSON as a new row under a
 * fresh GUID and returns that GUID. The update passes a new data id for a parent through the
 * mapper. Delete and lookup filter on parent_id.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSRTUReferenceService", Type = typeof(IMBSRTUReferenceService))]
    public class MBSRTUReferenceServiceImpl : IMBSRTUReferenceService
    {
        [AppResource("MBSRTUReferenceDbContext")]
        public MBSRTUReferenceDbContext ReferenceDbContext;

        [AppResource("MBSRTUReferenceMapper")]
        public IMBSRTUReferenceMapper ReferenceMapper;

        public string AddReference(JToken param)
        {
            string referenceId = null;

            MBSRTUReferenceEntity entity = param.ToObject<MBSRTUReferenceEntity>();
            
            referenceId = Guid.NewGuid().ToString();
            entity.Id = referenceId;
            ReferenceDbContext.Add(entity);

            return referenceId;
        }

        public void UpdateReferenceByParentId(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("DataId");
            // Only ParentId and DataId are read from the JSON; any other fields it carries are
            // ignored.
            ReferenceMapper.UpdateReferenceByParentId(parentId, dataId);
        }

        public void DeleteReferenceByParentId(string param)
        {
            // Doubling the quotes keeps an id like x'y inside the literal as 'x''y'.
            ReferenceDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetReferenceByParentId(string param)
        {
            JToken protocolView = null;
            MBSRTUReferenceEntity entity = ReferenceDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            
            if (entity != null)
            {
                // A missing row yields null; otherwise the reference entity is returned converted
                // to a JObject.
                protocolView = JObject.FromObject(entity);
            }

            return protocolView;
        }
    }
}
