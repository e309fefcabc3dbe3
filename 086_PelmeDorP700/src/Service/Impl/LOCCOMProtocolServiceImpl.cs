/*
 * Inserts protocol records with fresh GUID ids and lists the records of a parent ordered by
 * order_number, returning null when there are none.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Types = new Type[] { typeof(ILOCCOMProtocolService) }, Names = new string[] { "LOCCOMProtocolService" })]
    public class LOCCOMProtocolServiceImpl : ILOCCOMProtocolService
    {
        [AppResource("LOCCOMProtocolDbContext")]
        public LOCCOMProtocolDbContext ProtocolDbContext = null;

        public void AddProtocol(JToken param)
        {
            string id = null;
            LOCCOMProtocolEntity protocolEntity = param.ToObject<LOCCOMProtocolEntity>();
            id = Guid.NewGuid().ToString();
            // The generated id replaces any Id in the JSON but is not returned, since the method
            // is void.
            protocolEntity.Id = id;
            this.ProtocolDbContext.Add(protocolEntity);
        }

        public JArray GetProtocolList(string param)
        {
            JArray jArray = null;
            // Null becomes empty and single quotes are doubled before the value is spliced into
            // the where clause; for example "a'b" becomes "a''b".
            string parentId = (param ?? string.Empty).Replace("'", "''");
            var protocolEntities  = this.ProtocolDbContext.SelectByWhere("parent_id= '" + parentId + "' ORDER BY order_number");
            if (protocolEntities!=null && protocolEntities.Count>0)
            {
                jArray = JArray.FromObject(protocolEntities);
            }
            return jArray;
        }
    }
}
