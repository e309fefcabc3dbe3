/*
 * Reads a device's GSD IO configuration by sending the parent identifier string to the IO config
 * GetDataByParentId route and returning the bus result as a JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的传输GSD读写配置数据服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDIOConfigDataService", Type = typeof(ITransportGSDIOConfigDataService))]
    public class TransportGSDIOConfigDataServiceImpl : ITransportGSDIOConfigDataService
    {
        /// <summary>
        /// 日志器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 获取接口客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 根据父级标识获取数据
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>操作的结果</returns>
        public JToken GetDataByParentId(string param)
        {
            log.Debug("获取项目的GSD读写配置数据...");

            JToken dataJToken = null;

            log.Debug("调用数据库模块获取项目的GSD读写配置数据");

            // param is sent unchanged as the request body.
            ServerClient.CreateRequest("/Project/GSD/IO/Config/GetDataByParentId", param)
                .Success(dataObject =>
                {
                    log.Debug("数据库模块成功获取项目的GSD读写配置数据");

                    // Only a JToken result is kept; any other result type gives null.
                    dataJToken = dataObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD读写配置数据");
                }).Request();

            // The result is not shaped further. A bus error and a missing record both come back as
            // null, so callers cannot tell them apart.
            log.Debug("获取完成");

            return dataJToken;
        }
    }
}
