/*
 * Stores and lists serial slave-protocol records, using an injected SlaveCOMProtocolDbContext for
 * inserts and parent-based listing and an ISlaveCOMProtocolMapper for changing only the timeout.
 * For inserts, JSON input is mapped onto SlaveCOMProtocolEntity; the timeout update reads just
 * ProtocolId and Timeout. Listing returns the rows of one parent ordered by order_number, or null
 * when there are none.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 串口从站协议数据服务
    /// </summary>
    [AppService(
        Names = new string[] { "SlaveCOMProtocolService" },
        Types = new Type[] { typeof(ISlaveCOMProtocolService) }
    )]
    public class SlaveCOMProtocolServiceImpl : ISlaveCOMProtocolService
    {
        /* 串口从站协议数据上下文对象 */
        [AppResource("SlaveCOMProtocolDbContext")]
        public SlaveCOMProtocolDbContext ProtocolDbContext;

        /* 串口从站协议数据映射器 */
        [AppResource("SlaveCOMProtocolMapper")]
        public ISlaveCOMProtocolMapper ProtocolMapper;

        /// <summary>
        /// 添加串口从站协议
        /// </summary>
        /// <param name="param">串口从站协议</param>
        /// <returns>ID</returns>
        public string AddProtocol(JToken param)
        {
            string id = null;
            SlaveCOMProtocolEntity protocol = param.ToObject<SlaveCOMProtocolEntity>();
            // The new GUID overwrites any Id in the input and is what the caller gets back.
            id = Guid.NewGuid().ToString();
            protocol.Id = id;
            ProtocolDbContext.Add(protocol);

            return id;
        }

        /// <summary>
        /// 更新串口从站协议的超时时间
        /// </summary>
        /// <param name="param">串口从站协议</param>
        public void UpdateTimeout(JToken param)
        {
            string protocolId = param.Value<string>("ProtocolId");
            // Timeout is read as a string and handed to the mapper unchanged, so a numeric JSON
            // value such as 500 arrives as "500".
            string timeout = param.Value<string>("Timeout");
            ProtocolMapper.UpdateTimeout(protocolId, timeout);
        }

        /// <summary>
        /// 根据父项Id获取协议列表
        /// </summary>
        /// <param name="param">父项ID</param>
        /// <returns>协议列表</returns>
        public JArray GetProtocolList(string param)
        {
            JArray protocolJArray = null;
            // Quotes are doubled and null becomes an empty string before the parent id goes into
            // the clause.
            List<SlaveCOMProtocolEntity> protocolList = ProtocolDbContext.SelectByWhere("parent_id = '" + (param ?? "").Replace("'", "''") + "' ORDER BY order_number");
            if (protocolList != null && protocolList.Count > 0)
            {
                protocolJArray = JArray.FromObject(protocolList);
            }
            return protocolJArray;
        }
    }
}
