/*
 * Fetches one GSD file record from the database module over the event bus and returns it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "TransportGSDFileBService", Type = typeof(ITransportGSDFileBService))]
    public class TransportGSDFileBServiceImpl : ITransportGSDFileBService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetFile(string param) {
            log.Debug("获取GSD文件...");
            JToken fileJToken = null;

            log.Debug("调用数据库模块获取GSD文件");
            ServerClient.CreateRequest("/GSD/GetFile", param).Success(fileObject => {
                log.Debug("数据库模块成功获取GSD文件");
                fileJToken = fileObject as JToken;
            }).Error(ex => {
                log.Error(ex, "数据库模块未能成功获取GSD文件");
            }).Request();
            // A null result is logged as an error but still returned as is. Callers get null when
            // the request fails or the reply is not a JToken.
            if(fileJToken == null) {
                log.Error("无法获取GSD文件");
            }

            log.Debug("获取完成");
            return fileJToken;
        }
    }
}
