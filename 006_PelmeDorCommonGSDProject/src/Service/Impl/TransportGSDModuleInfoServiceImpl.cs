/*
 * Reads a GSD module's info record for a parent ID through the
 * /Project/GSD/Module/GetInfoByParentId request and returns it unchanged. A failed request, or a
 * result that is not a JSON token, returns null, and the reason for a failure is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 定义实现传输GSD模块信息数据相关的方法的类
    /// </summary>
    [AppService(Name = "Project.TransportGSDModuleInfoService", Type = typeof(ITransportGSDModuleInfoService))]
    public class TransportGSDModuleInfoServiceImpl : ITransportGSDModuleInfoService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public JToken GetInfoByParentId(string param)
        {
            log.Debug("获取项目的GSD模块信息...");
            // Set only inside the Success callback; it stays null otherwise.
            JToken infoJToken = null;
            log.Debug("调用数据库模块获取项目的GSD模块信息");
            ServerClient
            .CreateRequest("/Project/GSD/Module/GetInfoByParentId", param)
            .Success((object infoObject) =>
            {
                log.Debug("数据库模块成功获取项目的GSD模块信息");
                infoJToken = infoObject as JToken;
            })
            .Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取项目的GSD模块信息");
            })
            .Request();
            log.Debug("获取完成");
            return infoJToken;
        }
    }
}
