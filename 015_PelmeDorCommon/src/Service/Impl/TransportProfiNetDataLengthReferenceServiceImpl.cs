/*
 * Looks up the data-length reference stored under a parent id through the database module.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetDataLengthReferenceService", Type = typeof(ITransportProfiNetDataLengthReferenceService))]
    public class TransportProfiNetDataLengthReferenceServiceImpl : ITransportProfiNetDataLengthReferenceService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource]
        public IEventServerClient ServerClient;


        /// <summary>
        /// Returns the reference token or null. Unlike the preset lookup, a null result is not
        /// logged as an error here; only a failed request is.
        /// </summary>
        public JToken GetReferenceByParentId(string param)
        {
            log.Debug("获取PROFINET数据长度引用...");


            // Stays null unless the Success callback has stored a JToken by the time Request()
            // returns. The DataId of the result is what leads to the preset.
            JToken referenceJToken = null;
            log.Debug("调用数据库模块获取PROFINET数据长度引用");
            ServerClient.CreateRequest("/ProfiNet/Data/Length/GetReferenceByParentId", param)
                .Success(delegate (Object referenceObject)
                {
                    log.Debug("数据库模块成功获取PROFINET数据长度引用");
                    referenceJToken = referenceObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET数据长度引用");
                })
                .Request();


            log.Debug("获取完成");
            return referenceJToken;
        }
    }
}
