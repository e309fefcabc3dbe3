/*
 * Backs the /MQTT/OneNet routes by converting JSON views to OneNetMQTTProtocolEntity and calling
 * the SQLite data context for inserts, deletes and selects, and the mapper for updates. Reads come
 * back as JObject.FromObject(entity), so their keys match the entity property names, and
 * DeviceSecret is returned exactly as stored. Where clauses are built as text, with parent_id
 * quoted and its single quotes doubled.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl {

    /// <summary>
    /// 中国移动MQTT协议领域的传输服务接口
    /// </summary>
    [AppService(Name = "OneNetMQTTProtocolService", Type = typeof(IOneNetMQTTProtocolService))]
    public class OneNetMQTTProtocolServiceImpl : IOneNetMQTTProtocolService {

        /// <summary>
        /// 中国移动MQTT协议的数据上下文
        /// </summary>
        [AppResource("OneNetMQTTProtocolDbContext")]
        public OneNetMQTTProtocolDbContext ProtocolDbContext;

        /// <summary>
        /// 中国移动MQTT协议的数据映射器接口
        /// </summary>
        [AppResource("OneNetMQTTProtocolMapper")]
        public IOneNetMQTTProtocolMapper ProtocolMapper;

        /// <summary>
        /// 添加中国移动MQTT协议
        /// </summary>
        /// <param name="param">协议视图</param>
        public string AddProtocol(JToken param) {
            string dataId = null;
            OneNetMQTTProtocolEntity protocolEntity = param.ToObject<OneNetMQTTProtocolEntity>();
            // Any Id in the view is replaced by a new Guid, so repeated adds of the same view
            // create separate rows; this Guid string is what the caller gets back.
            dataId = System.Guid.NewGuid().ToString();
            protocolEntity.Id = dataId;
            ProtocolDbContext.Add(protocolEntity);
            return dataId;
        }

        /// <summary>
        /// 修改中国移动MQTT协议
        /// </summary>
        /// <param name="param">协议视图</param>
        public void UpdateProtocol(JToken param) {
            OneNetMQTTProtocolEntity protocolEntity = param.ToObject<OneNetMQTTProtocolEntity>();
            // The mapper's result is discarded, so an Id matching no row updates nothing and
            // raises no error here.
            ProtocolMapper.UpdateProtocol(protocolEntity);
        }

        /// <summary>
        /// 根据协议Id删除协议信息
        /// </summary>
        /// <param name="param">协议Id</param>
        public void DeleteProtocol(string param) {
            ProtocolDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 根据协议父Id删除协议信息
        /// </summary>
        /// <param name="param">协议的父Id</param>
        public void DeleteProtocolByParentId(string param) {
            // Example: parent O'K gives the clause parent_id = 'O''K', which matches every row
            // with that parent.
            ProtocolDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        /// <summary>
        /// 获取协议信息
        /// </summary>
        /// <param name="param">协议Id</param>
        public JToken GetProtocol(string param) {
            JToken protocolJToken = null;
            OneNetMQTTProtocolEntity protocolEntity = ProtocolDbContext.SelectByPrimaryKey(param);
            // A missing record yields null, not an empty object.
            if(protocolEntity != null) {
                protocolJToken = JObject.FromObject(protocolEntity);
            }
            return protocolJToken;
        }

        /// <summary>
        /// 根据协议父Id获取协议信息
        /// </summary>
        /// <param name="param">协议的父Id</param>
        public JToken GetProtocolByParentId(string param) {
            JToken protocolJToken = null;
            // Returns null when no row matches the parent Id.
            OneNetMQTTProtocolEntity protocolEntity = ProtocolDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(param) + "'");
            if(protocolEntity != null) {
                protocolJToken = JObject.FromObject(protocolEntity);
            }
            return protocolJToken;
        }

        /// <summary>
        /// Same as the mapper's helper: doubling single quotes keeps the value inside the quoted
        /// literal, and null stays null.
        /// </summary>
        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
