/*
 * Adds a GSD file from a path end to end: it copies the file into the GSD root, then stores its
 * parsed content in the database. AddFile checks the path and asks the transport service whether a
 * file with that name is installed. If not, it shows a translated message and calls the install
 * service. It then fetches the parsed file by name from the hardware configuration module and
 * passes the result to the database-record service. The fetch and the record step find the file by
 * its name alone, not by the copied path.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using System;
using NLog;
using System.IO;
using TorvoLin;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDFileCAService", Type = typeof(IDataLinkGSDFileCAService))]
    public class DataLinkGSDFileCAServiceImpl : IDataLinkGSDFileCAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("DataLinkGSDFileABService")]
        public IDataLinkGSDFileABService FileAService;

        [AppResource("DataLinkGSDFileBAService")]
        public IDataLinkGSDFileBAService FileBService;

        [AppResource("TransportGSDFileAService")]
        public ITransportGSDFileAService TransportFileService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加GSD文件
        /// </summary>
        /// <param name="param">GSD文件路径（String类型）</param>
        public void AddFile(string param)
        {
            log.Debug("添加GSD文件...");

            if (param == null)
            {
                log.Error("无法获取需要添加的GSD文件路径");
            }
            else if (!File.Exists(param))
            {
                log.Error("需要添加的GSD文件不存在: FilPath: {0}", param);
            }
            else
            {
                string fileName = Path.GetFileName(param);

                // The installed check uses only the file name, so a different file with the same
                // name is also reported as installed.
                bool isInstalled = TransportFileService.IsInstalled(fileName);
                if (isInstalled)
                {
                    log.Warn("该GSD文件已安装: FilePath: {0}", param);
                }
                else
                {
                    String message = LanguageHelper.Translate("${GSD.Component.AddFile}");
                    // The translated text is used as a format string, with the file name as
                    // argument {0}.
                    String temp = String.Format(message, fileName);
                    LoggerGUI.ShowMessage(temp);

                    FileAService.AddFile(param);

                    log.Debug("调用硬件配置模块获取GSD文件");

                    JToken fileJToken = null;

                    // The lookup runs right after the copy whether or not the copy succeeded, and
                    // a null result stops before any database record is written.
                    ServerClient.CreateRequest("/Hardware/GSD/Installed/GetFileByName", fileName)
                        .Success((fileObject) =>
                        {
                            log.Debug("硬件配置模块成功获取GSD文件");
                            fileJToken = fileObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "硬件配置模块未能成功获取GSD文件");
                        })
                        .Request();

                    if (fileJToken == null)
                    {
                        log.Error("无法获取需要添加的GSD文件");
                    }
                    else
                    {
                        FileBService.AddFile(fileJToken);
                    }
                }
            }

            log.Debug("添加完成");
        }
    }
}
