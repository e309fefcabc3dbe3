/*
 * Sets a global variable's OPC flag. It loads the stored variable from /Global by data ID, then
 * rebuilds its address through /CALVOMEX/JoinAddress from the stored data type, storage area and
 * offsets. It sends the full variable with the new OPC value to /Global2, then saves the flag on
 * the /Global side. The address is rebuilt because the /Global2 update takes the whole variable,
 * Address included, and the stored record is read for its offsets rather than for an address
 * string. Errors in the last two requests are only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    /// <summary>
    /// 数据连接[全局变量的OPC]服务实现类
    /// </summary>
    [AppService(Name = "DataLinkCALVOMEXGlobalVariableOPCService", Type = typeof(IDataLinkCALVOMEXGlobalVariableOPCService))]
    public class DataLinkCALVOMEXGlobalVariableOPCServiceImpl : IDataLinkCALVOMEXGlobalVariableOPCService
    {
        #region 成员变量
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 资源引用
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion

        #region 修改全局变量的OPC
        /// <summary>
        /// 修改全局变量的OPC
        /// </summary>
        /// <param name="param">全局变量数据ID、OPC</param>
        public void UpdateOPC(JToken param)
        {
            // 日志
            log.Debug("修改全局变量的OPC");

            // 获取全局变量的数据ID
            string dataId = param.Value<string>("DataId");
            // Only the data ID is validated. The OPC value read next is not, and a missing OPC key
            // reads as false, which switches OPC off.
            if (string.IsNullOrEmpty(dataId))
            {
                // 日志
                log.Error("无法获取需要修改OPC的全局变量的数据ID");
                log.Debug("修改完成");

                // 返回值
                return;
            }

            // 获取OPC
            bool opc = param.Value<bool>("OPC");

            // 日志
            log.Debug("调用数据库模块获取需要修改OPC的全局变量");

            // 调用数据库模块获取需要修改OPC的全局变量
            JToken variableJToken = null;
            // The stored variable provides every field /Global2 needs except OPC.
            ServerClient.CreateRequest("/Global/GetVariableByDataId", dataId)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功获取需要修改OPC的全局变量");

                    // A reply that is not a JToken leaves variableJToken null, the same as an
                    // error.
                    variableJToken = responseObject as JToken;
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功获取需要修改OPC的全局变量");
                })
                .Request();
            // With no stored variable, the method stops before the join, so the flag is not
            // changed on either side.
            if (variableJToken == null)
            {
                // 日志
                log.Error("无法获取需要修改OPC的全局变量[DataId: {0}]", dataId);
                log.Debug("修改完成");

                // 返回值
                return;
            }

            // 获取全局变量ID、名称、分组名称、数据类型、默认值、存储区域、地址偏移值、位偏移值、描述
            int id = variableJToken.Value<int>("VariableId");
            string name = variableJToken.Value<string>("Name");
            string groupName = variableJToken.Value<string>("GroupName");
            string dataType = variableJToken.Value<string>("DataType");
            string defaultValue = variableJToken.Value<string>("DefaultValue");
            string storageArea = variableJToken.Value<string>("StorageArea");
            // Unlike the address update, both offsets come from the stored record here, so the
            // joined address should match the stored location.
            int addrOffset = variableJToken.Value<int>("AddrOffset");
            int bitOffset = variableJToken.Value<int>("BitOffset");
            string description = variableJToken.Value<string>("Description");

            // 日志
            log.Debug("调用全局变量管理模块拼接地址");

            // 调用全局变量管理模块拼接地址
            string address = null;
            bool joined = false;
            JToken addresJToken = new JObject();
            addresJToken["DataType"] = dataType;
            addresJToken["StorageArea"] = storageArea;
            addresJToken["AddrOffset"] = addrOffset;
            addresJToken["BitOffset"] = bitOffset;
            // The join is needed only to fill Address in the /Global2 payload; the /Global update
            // below does not use it.
            ServerClient.CreateRequest("/CALVOMEX/JoinAddress", addresJToken)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("全局变量管理模块成功拼接地址");

                    // A null address is a valid reply (no address, e.g. storage area None);
                    // only a failed join skips the update below.
                    address = responseObject as string;
                    joined = true;
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "全局变量管理模块未能成功拼接地址");
                })
                .Request();
            
            // A failed join skips both updates, so the OPC flag stays as it was on both sides.
            if (!joined)
            {
                // 日志
                log.Error("无法拼接需要修改OPC的全局变量的地址[DataId: {0}]", dataId);
                log.Debug("修改完成");

                // 返回值
                return;
            }

            // 日志
            log.Debug("调用全局变量管理模块修改全局变量");

            // 调用全局变量管理模块修改全局变量
            JToken variableJToken2 = new JObject();
            variableJToken2["VariableId"] = id;
            variableJToken2["OldVariableName"] = name;
            variableJToken2["VariableName"] = name;
            variableJToken2["GroupName"] = groupName;
            variableJToken2["DataType"] = dataType;
            variableJToken2["DefaultValue"] = defaultValue;
            variableJToken2["Address"] = address;
            // OPC is the only field taken from param; all the others repeat the stored variable,
            // and both name fields match, so no rename takes place.
            variableJToken2["OPC"] = opc;
            variableJToken2["Description"] = description;
            ServerClient.CreateRequest("/Global2/UpdateVariable", variableJToken2)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("全局变量管理模块成功修改全局变量");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "全局变量管理模块未能成功修改全局变量");
                })
                .Request();

            // 日志
            log.Debug("调用数据库模块修改全局变量的OPC");

            // 调用数据库模块修改全局变量的OPC
            JToken variableJToken3 = new JObject();
            variableJToken3["DataId"] = dataId;
            variableJToken3["OPC"] = opc;
            // The /Global side gets only the data ID and the flag. This runs even if the /Global2
            // update failed.
            ServerClient.CreateRequest("/Global/UpdateOPC", variableJToken3)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功修改全局变量的OPC");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功修改全局变量的OPC");
                })
                .Request();

            // 日志
            log.Debug("修改完成");
        }
        #endregion
    }
}
