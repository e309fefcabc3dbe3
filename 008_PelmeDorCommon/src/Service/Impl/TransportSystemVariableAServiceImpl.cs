/*
 * Changes the OPC flag of one system variable in two places. The variable is looked up by ParentId
 * and Name, and its database record is updated with its Id and the new flag. The global variable
 * whose DataId is that Id then gets the same flag through the helper. An unknown name changes
 * nothing, and a failed database update is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 传输层系统变量A服务实现
    /// </summary>
    [AppService(
        Name = "TransportSystemVariableAService",
        Type = typeof(ITransportSystemVariableAService)
    )]
    public class TransportSystemVariableAServiceImpl : ITransportSystemVariableAService {

        /// <summary>
        /// 日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 传输层系统变量全局变量管理助手
        /// </summary>
        [AppResource("TransportSystemVariableCALVOMEXHelper")]
        public ITransportSystemVariableCALVOMEXHelper CALVOMEXHelper;

        /// <summary>
        /// 表示层系统变量A服务
        /// </summary>
        [AppResource("PresentationSystemVariableAService")]
        public IPresentationSystemVariableAService VariableService;


        /// <summary>
        /// 修改变量OPC
        /// </summary>
        /// <param name="param">变量Name和OPC</param>
        public void UpdateOPC(JToken param) {
            log.Debug("修改系统变量OPC...");

            string parentId = param.Value<string>("ParentId");
            string name = param.Value<string>("Name");
            // A missing "OPC" reads as false with Value<bool>, so a request without that field
            // clears the flag.
            bool opc = param.Value<bool>("OPC");


            log.Debug("获取需要修改的系统变量");
            JToken getVariableParam = new JObject();
            getVariableParam["ParentId"] = parentId;
            getVariableParam["Name"] = name;
            // Null covers both a missing variable and a failed lookup, and either way nothing is
            // updated.
            JToken variableJToken = VariableService.GetVariableByName(getVariableParam);
            if (variableJToken != null) {
                string variableId = variableJToken.Value<string>("Id");


                log.Debug("调用数据库模块修改系统变量OPC");
                JToken updateOPCParam = new JObject();
                // The database module takes the Id under "VariableId", while the global variable
                // helper below takes it under "DataId".
                updateOPCParam["VariableId"] = variableId;
                updateOPCParam["OPC"] = opc;
                ServerClient
                    .CreateRequest(
                        "/System/Variable/UpdateOPC",
                        updateOPCParam
                    )
                    .Success(
                        delegate(object _) {
                            log.Debug("数据库模块成功修改系统变量OPC");
                        }
                    )
                    .Error(
                        delegate(Exception ex) {
                            log.Error(ex, "数据库模块未能成功修改系统变量OPC");
                        }
                    )
                    .Request();


                // Runs after the database request whatever its outcome, since that request's
                // errors only reach the log.
                log.Debug("修改系统变量的全局变量");
                JToken updateOPCGVParam = new JObject();
                updateOPCGVParam["DataId"] = variableId;
                updateOPCGVParam["OPC"] = opc;
                CALVOMEXHelper.UpdateOPC(updateOPCGVParam);
            }

            log.Debug("修改完成");
        }

    }
}
