/*
 * Deletes one installed GSD file given its name. It looks the file up over the event bus, shows a
 * deletion message in the GUI log, then passes the record to one injected service and the name to
 * another. A failed or empty lookup is logged and ends the method before any message or deletion.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "DataLinkGSDFileCBService", Type = typeof(IDataLinkGSDFileCBService))]
    public class DataLinkGSDFileCBServiceImpl : IDataLinkGSDFileCBService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUI LoggerGUI;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("DataLinkGSDFileACService")]
        public IDataLinkGSDFileACService FileAService;
        [AppResource("DataLinkGSDFileBBService")]
        public IDataLinkGSDFileBBService FileBService;

        public void DeleteFileByName(string param) {
            log.Debug("删除GSD文件...");

            do {
                log.Debug("调用数据库模块获取需要删除的GSD文件");
                JToken fileJToken = null;
                // The reply is kept only if it is a JToken. An error or any other reply type
                // leaves fileJToken null, and the check below then stops the method.
                ServerClient.CreateRequest("/GSD/GetFileByName", param).Success(fileObject => {
                    log.Debug("数据库模块成功获取需要删除的GSD文件");
                    fileJToken = fileObject as JToken;
                }).Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取需要删除的GSD文件");
                }).Request();

                if(fileJToken == null) {
                    log.Error("需要删除的GSD文件未被安装: FileName: {0}", param);
                    break;
                }

                var message = LanguageHelper.Translate("${GSD.Component.DeleteFile}");
                // The translated template is formatted with the file name as its single argument.
                message = string.Format(message, param);
                LoggerGUI.ShowMessage(message);

                // Neither delete call is wrapped in a try block. An exception from either one
                // propagates to the caller and skips the final debug log.
                FileBService.DeleteFile(fileJToken);
                FileAService.DeleteFile(param);
            } while(false);

            log.Debug("删除完成");
        }
    }
}
