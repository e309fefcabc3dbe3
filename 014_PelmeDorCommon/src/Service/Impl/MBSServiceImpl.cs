/*
 * Creates, toggles, deletes and reads MBS rows. Rows are addressed by their GUID primary key
 * everywhere except GetMBSByParentId, which filters on parent_id. The enable flag is updated
 * through the mapper, while the other operations use the DbContext.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSService",Type = typeof(IMBSService))]
    public class MBSServiceImpl : IMBSService
    {
        [AppResource("MBSDbContext")]
        public MBSDbContext MBSDbContext;

        [AppResource("MBSMapper")]
        public IMBSMapper MBSMapper;

        public string AddMBS(JToken param)
        {
            string MBSId = null;
            
            // The JSON's own Id, if any, is discarded in favour of the new GUID that is returned.
            MBSEntity entity = param.ToObject<MBSEntity>();
            MBSId = Guid.NewGuid().ToString();
            entity.Id = MBSId;
            MBSDbContext.Add(entity);
            
            return MBSId;
        }

        public void UpdateEnable(JToken param)
        {
            string MBSId = param.Value<string>("MBSId");
            // Enable is read as a bool and MBSId names the row; both go to the mapper unchanged.
            bool enable = param.Value<bool>("Enable");
            MBSMapper.UpdateEnable(MBSId, enable);
        }

        public void DeleteMBS(string param)
        {
            MBSDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetMBS(string param)
        {
            JToken MBSView = null;
            MBSEntity entity = MBSDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                MBSView = JObject.FromObject(entity);
            }
           
            return MBSView;
        }

        public JToken GetMBSByParentId(string param)
        {
            JToken MBSView = null;
            // Quotes in the id are doubled before embedding, e.g. p'1 becomes parent_id = 'p''1';
            // when nothing matches, the method returns null.
            MBSEntity entity = MBSDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            if (entity != null)
            {
                MBSView = JObject.FromObject(entity);
            }
            
            return MBSView;
        }
        
    }
}
