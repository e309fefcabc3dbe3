/*
 * Adds a system variable under a parent without creating a second one of the same name. It looks
 * the name up under the ParentId, creates the variable through the A service only when nothing is
 * found, and otherwise reuses the found Id. In either case a reference between that Id and the
 * ParentId is then recorded.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量B服务实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableBService",
        Type = typeof(IDataLinkSystemVariableBService)
    )]
    public class DataLinkSystemVariableBServiceImpl : IDataLinkSystemVariableBService {

        /// <summary>
        /// 日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 数据链接层系统变量A服务
        /// </summary>
        [AppResource("DataLinkSystemVariableAService")]
        public IDataLinkSystemVariableAService DataLinkVariableService;

        /// <summary>
        /// 表示层系统变量A服务
        /// </summary>
        [AppResource("PresentationSystemVariableAService")]
        public IPresentationSystemVariableAService PresentationVariableService;

        /// <summary>
        /// 数据链接层系统变量引用A服务
        /// </summary>
        [AppResource("DataLinkSystemVariableReferenceAService")]
        public IDataLinkSystemVariableReferenceAService ReferenceService;


        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="addVariableParam">添加变量参数</param>
        /// <param name="variableJToken">变量JToken</param>
        /// <returns>变量Id</returns>
        public string AddVariable(
            JToken addVariableParam,
            JToken variableJToken
        ) {
            log.Debug("添加系统变量...");

            string variableId = null;

            string parentId = addVariableParam.Value<string>("ParentId");
            string name = variableJToken.Value<string>("Name");


            log.Debug("检查系统变量是否已存在");
            JToken getVariableParam = new JObject();
            getVariableParam["ParentId"] = parentId;
            getVariableParam["Name"] = name;
            // The lookup key is ParentId plus Name. A null result, which the lookup also returns
            // when its request fails, leads to a new add.
            JToken variableJToken_2 = PresentationVariableService.GetVariableByName(getVariableParam);
            if (variableJToken_2 == null) {
                variableId = DataLinkVariableService.AddVariable(addVariableParam, variableJToken);
            } else {
                variableId = variableJToken_2.Value<string>("Id");
            }
            // An empty Id means the add failed, and no reference is recorded for it.
            if (string.IsNullOrEmpty(variableId)) {
                log.Error("无法添加系统变量");
            } else {
                // Runs for new and existing variables alike, so adding the same name twice under
                // one parent calls AddReference again instead of adding a second variable.
                ReferenceService.AddReference(variableId, parentId);
            }

            log.Debug("添加完成");
            return variableId;
        }

    }
}
