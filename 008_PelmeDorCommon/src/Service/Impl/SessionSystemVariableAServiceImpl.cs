/*
 * Maps session-level list operations onto the data link group A service, with no checks or logging
 * here. Adding a list creates a group from the given group token, passing null as the second
 * argument. Deleting a list removes groups by ParentId.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 会话系统变量A服务实现
    /// </summary>
    [AppService(
        Name = "SessionSystemVariableAService",
        Type = typeof(ISessionSystemVariableAService)
    )]
    public class SessionSystemVariableAServiceImpl : ISessionSystemVariableAService {

        /// <summary>
        /// 数据链接层系统变量组A服务
        /// </summary>
        [AppResource("DataLinkSystemVariableGroupAService")]
        public IDataLinkSystemVariableGroupAService GroupService;


        /// <summary>
        /// 添加变量列表
        /// </summary>
        /// <param name="param">变量组JToken</param>
        public void AddVariableList(JToken param) {
            GroupService.AddGroup(param, null);
        }

        /// <summary>
        /// 删除变量列表
        /// </summary>
        /// <param name="param">变量组ParentId</param>
        public void DeleteVariableList(string param) {
            GroupService.DeleteGroupByParentId(param);
        }

    }
}
