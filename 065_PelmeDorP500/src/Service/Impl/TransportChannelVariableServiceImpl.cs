/*
 * Rebuilds the variable list of one channel parent. It deletes the parent's current variables,
 * fetches the variable list for the given module, IO and channel types from the configuration
 * endpoint, and adds that list back through the channel variable service.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl {


    [AppService(Name = "TransportChannelVariableService", Type = typeof(ITransportChannelVariableService))]
    public class TransportChannelVariableServiceImpl : ITransportChannelVariableService {

        // 日志模块客户端
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 事件服务端客户端
        [AppResource]
        public IEventServerClient ServerClient;

        // 数据链接模块通道变量服务客户端
        [AppResource("DataLinkChannelVariableService")]
        public IDataLinkChannelVariableService VariableService;

        /// <summary>
        /// 修改变量列表
        /// </summary>
        /// <param name="param"></param>
        public void UpdateVariableList(JToken param) {
            // Values missing from param read as null and are passed on as null.
            log.Debug("修改变量列表...");
            // 获取通道集线器ID
            var parentId = param.Value<string>("ParentId");
            // 获取IO模块类型
            var moduleType = param.Value<string>("ModuleType");
            // 获取输入输出模块IO类型
            var ioType = param.Value<string>("IOType");
            // 获取输入输出模块通道类型
            var chType = param.Value<string>("ChannelType");
            // 【删除】当前变量列表
            VariableService.DeleteVariableList(parentId);
            // 调用配置模块获取通道变量列表
            log.Debug("调用配置模块获取通道变量列表");
            // The old list is already deleted at this point. If this request fails or returns an
            // empty list, the parent is left with no variables.
            JArray variableJArray = null;
            JToken variableParam = new JObject();
            variableParam["ModuleType"] = moduleType;
            variableParam["IOType"] = ioType;
            variableParam["ChannelType"] = chType;
            // Only the three type values are sent; ParentId is left out of the request.
            ServerClient.CreateRequest("/Config/Channel/GetVariableList", variableParam).Success((variableListObject) => {
                log.Debug("配置模块成功获取通道变量列表");
                variableJArray = variableListObject as JArray;
            }).Error((Exception ex) => {
                log.Error(ex, "配置模块未能成功获取通道变量列表");
            }).Request();
            // A reply that is not a JArray, or an empty array, adds nothing. Otherwise the full
            // param object, including ParentId, is handed to AddVariableList with the fetched
            // list.
            if (variableJArray != null) {
                // 检查变量列表长度
                if (variableJArray.Count >= 1) {
                    // 【新增】通道变量数据
                    VariableService.AddVariableList(param, variableJArray);
                }
            }
            log.Debug("修改完成");
        }

    }
}
