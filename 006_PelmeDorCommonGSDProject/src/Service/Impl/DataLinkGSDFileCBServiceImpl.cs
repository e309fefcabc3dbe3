/*
 * Removes a project GSD file identified by the given parameter. DeleteFile first reads the file
 * record from the database route; without a record it logs an error and stops. With a record, it
 * shows a translated message naming the file and deletes the project file and its child records
 * through the file service. It then passes the file name to the other file service's
 * DeleteFileByName.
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
    [AppService(Name = "Project.DataLinkGSDFileCBService", Type = typeof(IDataLinkGSDFileCBService))]
    public class DataLinkGSDFileCBServiceImpl : IDataLinkGSDFileCBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        [AppResource("Project.DataLinkGSDFileBBService")]
        public IDataLinkGSDFileBBService FileBService;

        [AppResource("Project.DataLinkGSDFileACService")]
        public IDataLinkGSDFileACService FileAService;

        public void DeleteFile(string param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("删除项目的GSD文件...");
            logger.Debug("调用数据库模块获取需要被删除的项目的GSD文件");
            JToken fileJToken = null;
            this.ServerClient.CreateRequest("/Project/GSD/GetFile", param)
                .Success(fileObject =>
                {
                    logger.Debug("数据库模块成功获取需要被删除的项目的GSD文件");
                    fileJToken = fileObject as JToken;
                })
                .Error(ex =>
                {
                    logger.Error(ex, "数据库模块未能成功获取需要被删除的项目的GSD文件");
                })
                .Request();
            if (fileJToken == null)
            {
                logger.Error("无法获取需要删除的项目的GSD文件");
            }
            else
            {
                // A record without Name gives null. string.Format renders that null as empty in
                // the message, and the null is still passed to DeleteFileByName.
                string fileName = fileJToken.Value<string>("Name");
                string languageText = this.LanguageHelper.Translate("${Project.GSD.Component.DeleteFile}");
                string text = string.Format(languageText, fileName);
                this.LoggerGUI.ShowMessage(text);
                // The fetched record is passed whole because that service reads its Id. The name
                // was read beforehand because the next call works by name rather than by id.
                this.FileBService.DeleteFile(fileJToken);
                this.FileAService.DeleteFileByName(fileName);
            }
            logger.Debug("删除完成");
        }
    }
}
