/*
 * Makes sure a GSD file is present in the project and returns its id. AddFileByName first checks
 * the project by name; if the file is already there, it returns the stored Id without contacting
 * anything else. Otherwise it shows a translated status message and calls the other file service's
 * AddFileByName with the same name. It then fetches the file record from the hardware
 * configuration route and stores it through the project file service, whose returned id becomes
 * the result.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDFileCAService", Type = typeof(IDataLinkGSDFileCAService))]
    public class DataLinkGSDFileCAServiceImpl : IDataLinkGSDFileCAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        [AppResource("Project.TransportGSDFileAService")]
        public ITransportGSDFileAService TransportFileService;

        [AppResource("Project.DataLinkGSDFileABService")]
        public IDataLinkGSDFileABService DataLinkFileAService;

        [AppResource("Project.DataLinkGSDFileBAService")]
        public IDataLinkGSDFileBAService DataLinkFileBService;

        public string AddFileByName(string param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("添加项目的GSD文件...");
            string fileId = null;
            JToken fileJToken = this.TransportFileService.GetFileByName(param);
            if (fileJToken == null)
            {
                string languageText = this.LanguageHelper.Translate("${Project.GSD.Component.AddFile}");
                // The translated text is used as a format string, so any {0} in it is replaced by
                // the file name.
                string text = string.Format(languageText, param);
                this.LoggerGUI.ShowMessage(text);
                this.DataLinkFileAService.AddFileByName(param);
                logger.Debug("调用硬件配置模块获取项目的GSD文件");
                this.ServerClient.CreateRequest("/Hardware/Project/GSD/GetFileByName", param)
                    .Success(fileObject =>
                    {
                        logger.Debug("硬件配置模块成功获取项目的GSD文件");
                        fileJToken = fileObject as JToken;
                    })
                    .Error(ex =>
                    {
                        logger.Error(ex, "硬件配置模块未能成功获取项目的GSD文件");
                    })
                    .Request();
                // Null here means the hardware lookup failed or returned a payload that is not a
                // JToken. The method then returns null, even though the earlier AddFileByName call
                // has already run.
                if (fileJToken == null)
                {
                    logger.Error("无法获取项目的GSD文件");
                }
                else
                {
                    fileId = DataLinkFileBService.AddFile(fileJToken);
                }
            }
            else
            {
                logger.Debug("项目的GSD文件[{0}]已安装", param);
                fileId = fileJToken.Value<string>("Id");
            }
            logger.Debug("添加完成");
            return fileId;
        }
    }
}
