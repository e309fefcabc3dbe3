/*
 * Handles a request to delete a batch of GSD files and returns the refreshed file list. It runs
 * the locked list deletion, shows a refresh message in the GUI log, then asks the hardware scanner
 * for the file list under RootPath.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "DataLinkGSDFileEDService", Type = typeof(IDataLinkGSDFileEDService))]
    public class DataLinkGSDFileEDServiceImpl : IDataLinkGSDFileEDService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUIProxy LoggerGUI;
        [AppResource("DataLinkGSDFileDDService")]
        public IDataLinkGSDFileDDService FileService;

        public JToken DeleteFileList(JToken param) {
            log.Debug("删除GSD文件列表...");
            JToken resultJToken = null;

            var rootPath = param.Value<string>("RootPath");
            var fileListJToken = param["FileList"];
            var fileList = fileListJToken as JArray;

            do {
                // A missing, non-array or empty FileList skips every step, and the method returns
                // null.
                if(fileList == null) break;
                if(fileList.Count < 1) break;

                FileService.DeleteFileList(fileList);

                var message = LanguageHelper.Translate("${GSD.Component.RefreshFileList}");
                LoggerGUI.ShowMessage(message);

                log.Debug("调用硬件模块获取GSD文件列表");
                // Unlike the batch add, a failed scan is not replaced by a fallback object, so the
                // result is null in that case. No check reports are attached here.
                ServerClient.CreateRequest("/Hardware/GSD/Scanner/GetFileList", rootPath).Success(resultObject => {
                    log.Debug("硬件模块成功获取GSD文件列表");
                    resultJToken = resultObject as JToken;
                }).Error(ex => {
                    log.Error(ex, "硬件模块未能成功获取GSD文件列表");
                }).Request();
            } while(false);

            log.Debug("删除完成");
            return resultJToken;
        }
    }
}
