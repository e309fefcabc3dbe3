/*
 * Keeps the Ethernet port record of a PROFINET CPU. ProfiNetCPUETHPortDbContext inserts, deletes
 * and reads rows by parent ID, while IProfiNetCPUETHPortMapper performs the field updates. Each
 * update comes in two forms, one keyed by the port's own ID and one by its parent ID, so a caller
 * holding only the parent can change the port without looking it up first. GetPortByParentId reads
 * a single row, so the code expects one port per parent.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET CPU以太网端口接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetCPUETHPortService", 
        Type = typeof(IProfiNetCPUETHPortService)
    )]
    public class ProfiNetCPUETHPortServiceImpl : IProfiNetCPUETHPortService
    {
        #region Spring托管

        /// <summary>
        /// PROFINET CPU以太网端口-数据库上下文
        /// </summary>
        [AppResource("ProfiNetCPUETHPortDbContext")]
        public ProfiNetCPUETHPortDbContext PortDbContext;

        /// <summary>
        /// PROFINET CPU以太网端口-数据库映射对象
        /// </summary>
        [AppResource("ProfiNetCPUETHPortMapper")]
        public IProfiNetCPUETHPortMapper PortMapper;
        
        #endregion

        /// <summary>
        /// 添加端口
        /// </summary>
        /// <param name="param">传入参数为以太网端口节点模型</param>
        /// <returns>返回值为生成的ID</returns>
        public string AddPort(JToken param)
        {
            // A new GUID replaces any Id in the JSON and is returned as the port's key for
            // UpdatePort and UpdateIPAddress.
            string result = null;
            ProfiNetCPUETHPortEntity entity = param.ToObject<ProfiNetCPUETHPortEntity>();
            result = Guid.NewGuid().ToString();
            // 初始化数据
            entity.Id = result;
            // 添加数据
            PortDbContext.Add(entity);
            return result;
        }

        /// <summary>
        /// 更新端口属性
        /// </summary>
        /// <param name="param">传入参数为端口ID、是否同步网卡地址、IP地址、子网掩码和网关</param>
        public void UpdatePort(JToken param)
        {
            // Reads PortId, SyncNetCardAddr, IPAddress, SubNetMask and Gateway from the JSON and
            // hands all five to the mapper in one call, so each call sends every address field. An
            // omitted string key arrives as null.
            string portId = param.Value<string>("PortId");
            bool syncNetCardAddr = param.Value<bool>("SyncNetCardAddr");
            string ipAddress = param.Value<string>("IPAddress");
            string subNetMask = param.Value<string>("SubNetMask");
            string gateway = param.Value<string>("Gateway");
            PortMapper.UpdatePort(
                portId, 
                syncNetCardAddr, 
                ipAddress, 
                subNetMask, 
                gateway
                );
        }
        
        /// <summary>
        /// 更新端口属性
        /// </summary>
        /// <param name="param">传入参数为父亲ID、是否同步网卡地址、IP地址、子网掩码和网关</param>
        public void UpdatePortByParentId(JToken param)
        {
            // Takes the same fields as UpdatePort, but the mapper picks the row by ParentId rather
            // than by port ID.
            string parentId = param.Value<string>("ParentId");
            bool syncNetCardAddr = param.Value<bool>("SyncNetCardAddr");
            string ipAddress = param.Value<string>("IPAddress");
            string subNetMask = param.Value<string>("SubNetMask");
            string gateway = param.Value<string>("Gateway");
            PortMapper.UpdatePortByParentId(
                parentId, 
                syncNetCardAddr, 
                ipAddress, 
                subNetMask, 
                gateway
                );
        }

        /// <summary>
        /// 删除端口
        /// </summary>
        /// <param name="param">传入参数为父亲ID</param>
        public void DeletePortByParentId(string param)
        {
            // Deletes every port row whose parent_id equals the given, quote-escaped ID.
            PortDbContext.DeleteByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
        }
        
        /// <summary>
        /// 获取端口
        /// </summary>
        /// <param name="param">传入参数为父亲ID</param>
        /// <returns>返回值是Json数据中的对象</returns>
        public JToken GetPortByParentId(string param)
        {
            // Reads one entity for the parent. If none is found, the method returns null;
            // otherwise it returns the entity converted to a JSON object.
            JToken result = null;
            ProfiNetCPUETHPortEntity entity = PortDbContext.SelectOneByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }
            return result;
        }

        /// <summary>
        /// 更新IP地址
        /// </summary>
        /// <param name="param">传入参数为端口ID和IP地址</param>
        public void UpdateIPAddress(JToken param)
        {
            // Passes only the port ID and the IP address, unlike UpdatePort, which sends all five
            // address fields.
            string portId = param.Value<string>("PortId");
            string ipAddress = param.Value<string>("IPAddress");
            // 更新数据
            PortMapper.UpdateIPAddress(portId, ipAddress);
        }
        
        /// <summary>
        /// 更新IP地址
        /// </summary>
        /// <param name="param">传入参数为父端口ID和IP地址</param>
        public void UpdateIPAddressByParentId(JToken param)
        {
            // Parent-keyed form of UpdateIPAddress, for callers that know only the ID of the
            // owning node.
            string parentId = param.Value<string>("ParentId");
            string ipAddress = param.Value<string>("IPAddress");
            // 更新数据
            PortMapper.UpdateIPAddressByParentId(parentId, ipAddress);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so the ID stays within its quoted literal. Null is returned
            // unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
