/*
 * Adds one PROFINET data-length reference record through the database module and hands back the id
 * the module returns, or null when the request fails or yields no string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetDataLengthReferenceAService", Type = typeof(IDataLinkProfiNetDataLengthReferenceAService))]
    public class DataLinkProfiNetDataLengthReferenceAServiceImpl : IDataLinkProfiNetDataLengthReferenceAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource]
        public IEventServerClient ServerClient;


        public String AddReference(JToken param)
        {
            log.Debug("添加PROFINET数据长度引用...");


            // Stays null unless the Success callback has stored a string by the time Request()
            // returns, so a failed request and a non-string reply both end as a null result.
            String referenceId = null;
            log.Debug("调用数据库模块添加PROFINET数据长度引用");
            ServerClient.CreateRequest("/ProfiNet/Data/Length/AddReference", param)
                .Success(delegate (Object referenceIdObject)
                {
                    log.Debug("数据库模块成功添加PROFINET数据长度引用");
                    referenceId = referenceIdObject as String;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功添加PROFINET数据长度引用");
                })
                .Request();
            // An empty or null id is logged as an error but is still returned as is.
            if (String.IsNullOrEmpty(referenceId))
            {
                log.Error("无法获取PROFINET数据长度引用");
            }


            log.Debug("添加完成");
            return referenceId;
        }
    }
}
