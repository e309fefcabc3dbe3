/*
 * Stores protocol records built from JSON and reads one back by key as a JSON object, or null when
 * none exists.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Types = new Type[] { typeof(IIOCProtocolService) }, Names = new string[] { "IOCProtocolService" })]
    public class IOCProtocolServiceImpl : IIOCProtocolService
    {
        [AppResource("IOCProtocolDbContext")]
        public IOCProtocolDbContext ProtocolDbContext = null;

        public void AddProtocol(JToken param)
        {
            // No id is generated here; the entity keeps whatever Id the JSON supplies.
            IOCProtocolEntity protocolEntity = param.ToObject<IOCProtocolEntity>();
            this.ProtocolDbContext.Add(protocolEntity);
        }

        public JToken GetProtocolByParentId(string param)
        {
            JToken jToken = null;
            // The parameter is used as the primary key, so a record is found only when its key
            // equals this value; no parent column is queried.
            var protocolEntity = this.ProtocolDbContext.SelectByPrimaryKey(param);
            if (protocolEntity!=null)
            {
                jToken = JObject.FromObject(protocolEntity);
            }
            return jToken;
        }
    }
}
