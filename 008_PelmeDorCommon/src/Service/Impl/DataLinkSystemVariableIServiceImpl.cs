/*
 * Removes one DataId's use of a system variable and deletes the variable only when its transport
 * references have run out. The variable is looked up by ParentId and Name, and its data link
 * reference for the given DataId is removed. The transport reference count then decides whether
 * the D service deletes the variable. A name that is not found leaves everything unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量I服务实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableIService",
        Type = typeof(IDataLinkSystemVariableIService)
    )]
    public class DataLinkSystemVariableIServiceImpl : IDataLinkSystemVariableIService {

        /// <summary>
        /// 日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 数据链接层系统变量D服务
        /// </summary>
        [AppResource("DataLinkSystemVariableDService")]
        public IDataLinkSystemVariableDService DataLinkVariableService;

        /// <summary>
        /// 表示层系统变量A服务
        /// </summary>
        [AppResource("PresentationSystemVariableAService")]
        public IPresentationSystemVariableAService PresentationVariableService;

        /// <summary>
        /// 数据链接层系统变量引用C服务
        /// </summary>
        [AppResource("DataLinkSystemVariableReferenceCService")]
        public IDataLinkSystemVariableReferenceCService DataLinkReferenceService;

        /// <summary>
        /// 传输层系统变量引用B服务
        /// </summary>
        [AppResource("TransportSystemVariableReferenceBService")]
        public ITransportSystemVariableReferenceBService TransportReferenceService;


        /// <summary>
        /// 根据变量Name删除变量
        /// </summary>
        /// <param name="param">变量ParentId、Name和DataId</param>
        public void DeleteVariableByName(JToken param) {
            log.Debug("删除系统变量...");

            string parentId = param.Value<string>("ParentId");
            string name = param.Value<string>("Name");
            string dataId = param.Value<string>("DataId");


            log.Debug("获取需要删除的系统变量");
            JToken getVariableParam = new JObject();
            getVariableParam["ParentId"] = parentId;
            getVariableParam["Name"] = name;
            JToken variableJToken = PresentationVariableService.GetVariableByName(getVariableParam);
            if (variableJToken != null) {
                string variableId = variableJToken.Value<string>("Id");
                // The DataId reference is removed whatever the count turns out to be, so the
                // caller's link is gone even when the variable itself stays.
                DataLinkReferenceService.DeleteReferenceByDataId(variableId, dataId);
                int referenceCount = TransportReferenceService.GetReferenceCount(variableId);
                // Example: a count of 2 keeps the variable, while a count of 0 deletes it,
                // together with its global variable, through the D service.
                if (referenceCount < 1) {
                    // The found token is passed on because the D service reads its "Id".
                    DataLinkVariableService.DeleteVariable(variableJToken);
                }
            }

            log.Debug("删除完成");
        }

    }
}
