/*
 * Propagates a PLC variable edit to two places. It reshapes the incoming fields into a request
 * keyed by DataId for the global variable handler, then forwards the unchanged parameter to the
 * database handler. Both requests go through the same event client. A failure in either is only
 * logged, so the method reports nothing back to its caller.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using NLog;

namespace PelmeDor.Common.Service.Impl {

    [AppService(Type = typeof(IDataLinkPLCVariableObserverService), Name = "DataLinkPLCVariableObserverService")]
    public class DataLinkPLCVariableObserverServiceImpl : IDataLinkPLCVariableObserverService {

        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void UpdateVariable(JToken param) {
            log.Debug("修改PLC变量...");
            string variableId = param.Value<string>("VariableId");
            string name = param.Value<string>("Name");
            bool opc = param.Value<bool>("OPC");
            string defaultValue = param.Value<string>("DefaultValue");
            string description = param.Value<string>("Description");

            // 调用全局变量管理模块修改(全局变量)
            log.Debug("调用全局变量管理模块修改全局变量");
            // The global request renames VariableId to DataId and carries only these five fields,
            // so any other keys in param reach only the database request.
            JToken global = new JObject();
            global["DataId"] = variableId;
            global["Name"] = name;
            global["OPC"] = opc;
            global["DefaultValue"] = defaultValue;
            global["Description"] = description;
            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateVariable", global)
            // 调用成功时的回调
            .Success(objRsp => {
                log.Debug("全局变量管理模块成功修改全局变量");
            })
            // 调用异常（失败）时的回调
            .Error(ex => {
                log.Error(ex, "全局变量管理模块未能成功修改全局变量");
            }).Request();

            // 修改数据库 PLC 变量数据
            log.Debug("调用数据库模块修改PLC变量");
            // Issued whatever the first request's callbacks did, because nothing here waits on or
            // checks the global update's outcome.
            ServerClient.CreateRequest("/Observer/PLC/UpdateVariable", param)
            // 调用成功时的回调
            .Success(objRsp => {
                log.Debug("数据库模块成功修改PLC变量");
            })
            // 调用异常（失败）时的回调
            .Error(ex => {
                log.Error(ex, "数据库模块未能成功修改PLC变量");
            }).Request();

            log.Debug("修改完成");
        }

    }

}
