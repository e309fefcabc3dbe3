/*
 * Deletes a list of system-variable references by posting the given string to
 * /System/Variable/DeleteReferenceList. The result is only logged and nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableReferenceBService", Type = typeof(IDataLinkSystemVariableReferenceBService))]
    public class DataLinkSystemVariableReferenceBServiceImpl : IDataLinkSystemVariableReferenceBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// param is forwarded unchanged as the request body. Because errors stop at the log, the
        /// caller cannot tell a failed delete from a successful one.
        /// </summary>
        public void DeleteReferenceList(string param)
        {
            log.Debug("删除引用列表...");
            log.Debug("调用数据库模块删除引用列表");
            ServerClient.CreateRequest("/System/Variable/DeleteReferenceList", param).Success((_) =>
            {
                log.Debug("数据库模块成功删除引用列表");
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除引用列表");
            }).Request();
            log.Debug("删除完成");
        }
    }
}
