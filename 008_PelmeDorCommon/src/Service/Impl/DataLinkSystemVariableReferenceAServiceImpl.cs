/*
 * Creates a system-variable reference that links a data id to a parent through
 * /System/Variable/AddReference, and returns the id of the new reference.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableReferenceAService", Type = typeof(IDataLinkSystemVariableReferenceAService))]
    public class DataLinkSystemVariableReferenceAServiceImpl : IDataLinkSystemVariableReferenceAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Returns null when the call fails or the reply is not a string. Neither id is checked
        /// here; a null is sent as a JSON null in the ParentId/DataId body.
        /// </summary>
        public string AddReference(string parentId, string dataId)
        {
            log.Debug("添加系统变量引用...");
            string referenceId = null;
            log.Debug("调用数据库模块添加系统变量引用");
            JToken param = new JObject
            {
                ["ParentId"] = parentId,
                ["DataId"] = dataId
            };
            ServerClient.CreateRequest("/System/Variable/AddReference", param).Success((referenceIdObject) =>
            {
                log.Debug("数据库模块成功添加系统变量引用");
                referenceId = referenceIdObject as string;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加系统变量引用");
            }).Request();
            log.Debug("添加完成");
            return referenceId;
        }
    }
}
