/*
 * Adds a system variable and records a reference to it against the DataId found in the variable
 * token. The name is looked up under the ParentId and created through the A service only when
 * absent; otherwise the existing Id is reused. The Id is returned either way.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量H服务实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableHService",
        Type = typeof(IDataLinkSystemVariableHService)
    )]
    public class DataLinkSystemVariableHServiceImpl : IDataLinkSystemVariableHService {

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
            // DataId comes from the variable token, not from the add parameter, and is the key the
            // reference is recorded against; the B service uses the ParentId instead.
            string dataId = variableJToken.Value<string>("DataId");


            log.Debug("检查系统变量是否已添加");
            JToken getVariableParam = new JObject();
            getVariableParam["ParentId"] = parentId;
            getVariableParam["Name"] = name;
            // A null result, which is also what a failed lookup request returns, leads to a new
            // add, while a found entry supplies its "Id".
            JToken variableJToken_2 = PresentationVariableService.GetVariableByName(getVariableParam);
            if (variableJToken_2 == null) {
                // Returns null when the database add yields no Id.
                variableId = DataLinkVariableService.AddVariable(addVariableParam, variableJToken);
            } else {
                variableId = variableJToken_2.Value<string>("Id");
            }


            //不管变量是否存在，总是要添加引用
            ReferenceService.AddReference(variableId, dataId);


            log.Debug("添加变量");

            // Returns the new or existing Id, or null when the add gave none.
            return variableId;
        }

    }
}
