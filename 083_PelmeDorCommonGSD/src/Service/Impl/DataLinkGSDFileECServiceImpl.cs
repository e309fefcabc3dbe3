/*
 * Handles a request to add a batch of GSD files and returns the refreshed file list. It clears the
 * check module's report list, adds the files through the list add service, and shows a refresh
 * message. It then fetches the file list for RootPath from the hardware scanner and attaches the
 * check reports. The clear is sent before the adds and the report fetch after them, so reordering
 * either changes which checks the returned reports can include.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "DataLinkGSDFileECService", Type = typeof(IDataLinkGSDFileECService))]
    public class DataLinkGSDFileECServiceImpl : IDataLinkGSDFileECService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUI LoggerGUI;
        [AppResource("DataLinkGSDFileEBService")]
        public IDataLinkGSDFileEBService FileService;

        public JToken AddFileList(JToken param) {
            log.Debug("添加GSD文件列表...");
            // Stays null when FileList is missing, not an array, or empty, so the caller then
            // receives null.
            JToken resultJToken = null;

            var rootPath = param.Value<string>("RootPath");
            var fileListJToken = param["FileList"];
            // A FileList that is not a JSON array becomes null through the as-cast and is treated
            // like an empty list.
            var fileList = fileListJToken as JArray;

            do {
                if(fileList == null) break;
                if(fileList.Count < 1) break;

                log.Debug("调用GSD检查模块清空报告列表");
                ServerClient.CreateRequest("/GSD/Check/ClearReportList", null).Success(e => {
                    log.Debug("GSD检查模块成功清空报告列表");
                }).Error(ex => {
                    log.Error(ex, "GSD检查模块未能成功清空报告列表");
                }).Request();

                FileService.AddFileList(fileList);

                var message = LanguageHelper.Translate("${GSD.Component.RefreshFileList}");
                LoggerGUI.ShowMessage(message);

                log.Debug("调用硬件模块获取GSD文件列表");
                ServerClient.CreateRequest("/Hardware/GSD/Scanner/GetFileList", rootPath).Success(resultObject => {
                    log.Debug("硬件模块成功获取GSD文件列表");
                    resultJToken = resultObject as JToken;
                }).Error(ex => {
                    log.Error(ex, "硬件模块未能成功获取GSD文件列表");
                }).Request();
                // When the scanner request fails or returns a non-JToken, a minimal object holding
                // just RootPath is used instead. A non-empty batch therefore yields a non-null
                // result.
                if(resultJToken == null) {
                    resultJToken = new JObject();
                    resultJToken["RootPath"] = rootPath;
                }

                log.Debug("调用GSD检查模块获取检查报告列表");
                JArray reportJArray = null;
                ServerClient.CreateRequest("/GSD/Check/GetReportList", null).Success(reportListObject => {
                    log.Debug("GSD检查模块成功获取检查报告列");
                    reportJArray = reportListObject as JArray;
                }).Error(ex => {
                    log.Error(ex, "GSD检查模块未能成功获取检查报告列");
                }).Request();
                // A failed or empty report fetch leaves the result without a CheckReport property.
                // Two reports, for example, are attached as a two-element CheckReport array.
                if(reportJArray == null) break;
                if(reportJArray.Count < 1) break;
                resultJToken["CheckReport"] = reportJArray;
            } while(false);

            log.Debug("添加完成");
            return resultJToken;
        }
    }
}
