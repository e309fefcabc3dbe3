/*
 * Adds one GSD file from a path. It fetches the file's data from the hardware configuration module
 * over the event bus, sets its Name to the bare file name, and hands the token to an injected
 * service for storage. A failed fetch is logged and nothing is added.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "DataLinkGSDFileCCService", Type = typeof(IDataLinkGSDFileCCService))]
    public class DataLinkGSDFileCCServiceImpl : IDataLinkGSDFileCCService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DataLinkGSDFileBAService")]
        public IDataLinkGSDFileBAService FileService;

        public void AddFile(string param) {
            log.Debug("添加GSD文件...");

            do {
                log.Debug("调用硬件配置模块获取GSD文件");
                JToken fileJToken = null;
                // Only a JToken reply is kept, so errors and other reply types leave fileJToken
                // null.
                ServerClient.CreateRequest("/Hardware/GSD/GetFile", param).Success(fileObject => {
                    log.Debug("硬件配置模块成功获取GSD文件");
                    fileJToken = fileObject as JToken;
                }).Error(ex => {
                    log.Error(ex, "硬件配置模块未能成功获取GSD文件");
                }).Request();

                if(fileJToken == null) {
                    log.Error("无法获取需要添加的GSD文件");
                    break;
                }

                // Strips the directory part, so a path C:\gsd\dev.xml yields Name "dev.xml". This
                // overwrites any Name the reply carried.
                var fileName = Path.GetFileName(param);
                fileJToken["Name"] = fileName;
                FileService.AddFile(fileJToken);
            } while(false);

            log.Debug("添加完成");
        }
    }
}
