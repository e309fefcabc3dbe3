/*
 * Sends updates of a data-length preset's input and output length counts to the database module,
 * using one request path for each direction.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetDataLengthPresetService", Type = typeof(ITransportProfiNetDataLengthPresetService))]
    public class TransportProfiNetDataLengthPresetServiceImpl : ITransportProfiNetDataLengthPresetService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource]
        public IEventServerClient ServerClient;


        /// <summary>
        /// The param carries the preset Id and the new total Count, as built by the variable group
        /// service. The value stored is the total, not an increment.
        /// </summary>
        public void UpdateInputLengthCount(JToken param)
        {
            log.Debug("修改PROFINET数据长度预设输入长度计数...");


            log.Debug("调用数据库模块修改PROFINET数据长度预设输入长度计数");
            // Failure is only logged and the method returns normally, so callers cannot tell
            // whether the count changed.
            ServerClient.CreateRequest("/ProfiNet/Data/Length/Input/UpdateCount", param)
                .Success(delegate (Object _)
                {
                    log.Debug("数据库模块成功修改PROFINET数据长度预设输入长度计数");
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET数据长度预设输入长度计数");
                })
                .Request();


            log.Debug("修改完成");
        }

        /// <summary>
        /// Same contract as UpdateInputLengthCount, but for the output count and its own request
        /// path.
        /// </summary>
        public void UpdateOutputLengthCount(JToken param)
        {
            log.Debug("修改PROFINET数据长度预设输出长度计数...");


            log.Debug("调用数据库模块修改PROFINET数据长度预设输出长度计数");
            ServerClient.CreateRequest("/ProfiNet/Data/Length/Output/UpdateCount", param)
                .Success(delegate (Object _)
                {
                    log.Debug("数据库模块成功修改PROFINET数据长度预设输出长度计数");
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET数据长度预设输出长度计数");
                })
                .Request();


            log.Debug("修改完成");
        }
    }
}
