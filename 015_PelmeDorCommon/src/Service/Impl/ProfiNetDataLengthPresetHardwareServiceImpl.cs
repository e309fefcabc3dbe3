/*
 * Looks up the data-length preset for a GSD entry by asking the event server for the IO config
 * item whose parent is param. The reply is returned as is when it is a JToken; otherwise the
 * result is null and an error is logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetDataLengthPresetHardwareService", Type = typeof(IProfiNetDataLengthPresetHardwareService))]
    public class ProfiNetDataLengthPresetHardwareServiceImpl : IProfiNetDataLengthPresetHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetPresetByParentId(String param)
        {
            log.Debug("获取PROFINET数据长度预设...");

            JToken presetJToken = null;

            log.Debug("调用数据库模块获取项目的GSD的数据配置项");
            // presetJToken is read after Request(), so it holds the reply only if Success ran
            // before Request() returned.
            ServerClient.CreateRequest("/Project/GSD/IO/Config/GetDataByParentId", param)
                .Success(delegate (Object presetObject)
                {
                    log.Debug("数据库模块成功获取项目的GSD的数据配置项");
                    presetJToken = presetObject as JToken;
                }).Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD的数据配置项");
                }).Request();

            // A null result is logged but still returned, so callers get null and must handle it.
            if (presetJToken == null)
            {
                log.Error("无法获取项目的GSD的数据配置项");
            }

            log.Debug("获取完成");

            return presetJToken;
        }
    }
}
