/*
 * Validates and adds one GSD file. It shows a check message in the GUI log and asks the GSD check
 * module over the event bus whether the file is valid. If it is, it shows an add message and
 * delegates to the locked add service. A file reported invalid is skipped with no further message.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "DataLinkGSDFileEAService", Type = typeof(IDataLinkGSDFileEAService))]
    public class DataLinkGSDFileEAServiceImpl : IDataLinkGSDFileEAService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkGSDFileDAService")]
        public IDataLinkGSDFileDAService FileService;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUI LoggerGUI;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        public void AddFile(string param) {
            log.Debug("添加GSD文件...");

            do {
                // The GUI messages show the bare file name, while the check request and the add
                // both receive the full path.
                var fileName = Path.GetFileName(param);
                var messageT = LanguageHelper.Translate("${GSD.Component.CheckFile}");
                var message = string.Format(messageT, fileName);
                LoggerGUI.ShowMessage(message);

                log.Debug("调用GSD检查模块获取GSD文件是否合法");
                // Starts as true, so a check request that ends in the Error branch still lets the
                // file be added. Only a false reply stops it.
                bool check = true;
                ServerClient.CreateRequest("/GSD/File/Check", param).Success(checkObject => {
                    log.Debug("GSD检查模块成功获取GSD文件是否合法");
                    check = (bool)checkObject;
                }).Error(ex => {
                    log.Error(ex, "GSD检查模块未能成功获取GSD文件是否合法");
                }).Request();
                if(!check) break;

                messageT = LanguageHelper.Translate("${GSD.Component.AddFile}");
                message = string.Format(messageT, fileName);
                LoggerGUI.ShowMessage(message);

                FileService.AddFile(param);
            } while(false);

            log.Debug("添加完成");
        }
    }
}
