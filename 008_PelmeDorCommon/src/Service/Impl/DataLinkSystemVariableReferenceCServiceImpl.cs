/*
 * Deletes the single reference that ties a data id to a parent, sending both ids as ParentId and
 * DataId to /System/Variable/DeleteReferenceByDataId.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableReferenceCService", Type = typeof(IDataLinkSystemVariableReferenceCService))]
    public class DataLinkSystemVariableReferenceCServiceImpl : IDataLinkSystemVariableReferenceCService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// The body has the same ParentId/DataId shape AddReference uses, so a reference is removed
        /// by the pair it was created with. Failures are only logged.
        /// </summary>
        public void DeleteReferenceByDataId(string parentId, string dataId)
        {
            log.Debug("删除系统变量引用...");
            log.Debug("调用数据库模块删除系统变量引用");
            JToken param = new JObject
            {
                ["ParentId"] = parentId,
                ["DataId"] = dataId
            };
            ServerClient.CreateRequest("/System/Variable/DeleteReferenceByDataId", param).Success((_) =>
            {
                log.Debug("数据库模块成功删除系统变量引用");
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除系统变量引用");
            }).Request();
            log.Debug("删除完成");
        }
    }
}
