/*
 * Fetches one PROFINET data-length preset from the database module by its id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetDataLengthPresetAService", Type = typeof(IPresentationProfiNetDataLengthPresetAService))]
    public class PresentationProfiNetDataLengthPresetAServiceImpl : IPresentationProfiNetDataLengthPresetAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource]
        public IEventServerClient ServerClient;


        /// <summary>
        /// Returns the preset token, or null when the request fails or the reply is not a JToken.
        /// The null case is also logged as an error.
        /// </summary>
        public JToken GetPreset(String param)
        {
            log.Debug("获取PROFINET数据长度预设...");


            JToken presetJToken = null;
            log.Debug("调用数据库模块获取PROFINET数据长度预设");
            // The id string is the whole request body. The preset-by-reference lookup passes the
            // DataId taken from a data-length reference here.
            ServerClient.CreateRequest("/ProfiNet/Data/Length/GetPreset", param)
                .Success(delegate (Object presetObject)
                {
                    log.Debug("数据库模块成功获取PROFINET数据长度预设");
                    presetJToken = presetObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET数据长度预设");
                })
                .Request();
            if (presetJToken == null)
            {
                log.Error("无法获取PROFINET数据长度预设");
            }


            log.Debug("获取完成");
            return presetJToken;
        }
    }
}
