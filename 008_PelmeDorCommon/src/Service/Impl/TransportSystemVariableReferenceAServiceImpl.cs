/*
 * Reads the reference that ties a data id to a parent from /System/Variable/GetReferenceByDataId.
 * It uses the same ParentId/DataId body as the add and delete calls.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportSystemVariableReferenceAService", Type = typeof(ITransportSystemVariableReferenceAService))]
    public class TransportSystemVariableReferenceAServiceImpl : ITransportSystemVariableReferenceAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Returns null when the call fails or the reply is not a JToken. A null result therefore
        /// does not distinguish "no reference" from a failed lookup.
        /// </summary>
        public JToken GetReferenceByDataId(string parentId, string dataId)
        {
            log.Debug("获取系统变量引用...");
            JToken referenceJToken = null;
            log.Debug("调用数据库模块获取系统变量引用");
            JToken param = new JObject
            {
                ["ParentId"] = parentId,
                ["DataId"] = dataId
            };
            ServerClient.CreateRequest("/System/Variable/GetReferenceByDataId", param).Success((referenceObject) =>
            {
                log.Debug("数据库模块成功获取系统变量引用");
                referenceJToken = referenceObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取系统变量引用");
            }).Request();
            log.Debug("获取完成");
            return referenceJToken;
        }
    }
}
