/*
 * Fetches the IO data record for a parent from /Project/GSD/IO/GetDataByParentId and returns it
 * after DataService.GetData has added its input and output lengths. Enrichment runs only when a
 * token came back, so null means no record was received.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD读写数据业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDIODataBService",
        Type = typeof(ITransportGSDIODataBService))]
    public class TransportGSDIODataBServiceImpl : ITransportGSDIODataBService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 项目的GSD读写数据基础业务接口
        /// </summary>
        [AppResource("Project.TransportGSDIODataAService")]
        public ITransportGSDIODataAService DataService;

        public JToken GetDataByParentId(string param) {
            log.Debug("获取项目的GSD读写数据...");
            JToken outputJToken = null;
            JToken dataJToken = null;
            log.Debug("调用数据库模块获取项目的GSD读写数据");
            ServerClient
                .CreateRequest("/Project/GSD/IO/GetDataByParentId", param)
                .Success(delegate (object dataObject) {
                    log.Debug("数据库模块成功获取项目的GSD读写数据");
                    // A reply that is not a JToken leaves dataJToken null.
                    dataJToken = dataObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD读写数据");
                })
                .Request();
            if (dataJToken != null) {
                // GetData returns an enriched copy, and the fetched token itself is not changed.
                outputJToken = DataService.GetData(dataJToken);
            }
            log.Debug("获取完成");
            return outputJToken;
        }

    }
}
