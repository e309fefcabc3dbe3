/*
 * Asks the database module to delete the PROFINET data-length references under a parent id,
 * logging success or failure without reporting either to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetDataLengthReferenceBService", Type = typeof(IDataLinkProfiNetDataLengthReferenceBService))]
    public class DataLinkProfiNetDataLengthReferenceBServiceImpl : IDataLinkProfiNetDataLengthReferenceBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource]
        public IEventServerClient ServerClient;


        public void DeleteReferenceByParentId(String param)
        {
            log.Debug("删除PROFINET数据长度引用...");


            log.Debug("调用数据库模块删除PROFINET数据长度引用");
            // Same shape as the preset deletion: the parent id string is the request body and any
            // Success payload is discarded, so the method returns normally even when deletion
            // fails.
            ServerClient.CreateRequest("/ProfiNet/Data/Length/DeleteReferenceByParentId", param)
                .Success(delegate (Object _)
                {
                    log.Debug("数据库模块成功删除PROFINET数据长度引用");
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET数据长度引用");
                })
                .Request();


            log.Debug("删除完成");
        }
    }
}
