/*
 * Reports whether a GSD file with the given name is installed by asking the database module for it
 * by name over the event bus.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "TransportGSDFileAService", Type = typeof(ITransportGSDFileAService))]
    public class TransportGSDFileAServiceImpl : ITransportGSDFileAService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public bool IsInstalled(string param) {
            log.Debug("检查GSD文件是否已安装...");
            var check = false;

            log.Debug("调用数据库模块获取GSD文件");
            JToken fileJToken = null;
            ServerClient.CreateRequest("/GSD/GetFileByName", param).Success(fileObject => {
                log.Debug("数据库模块成功获取GSD文件");
                fileJToken = fileObject as JToken;
            }).Error(ex => {
                log.Error(ex, "数据库模块未能成功获取GSD文件");
            }).Request();

            // A request error and a non-JToken reply both give false here, so a false result does
            // not by itself prove the file is absent.
            check = (fileJToken != null);

            log.Debug("检查完成");
            return check;
        }
    }
}
