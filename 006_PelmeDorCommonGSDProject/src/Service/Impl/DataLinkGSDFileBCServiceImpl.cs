/*
 * Deletes a project GSD file by name. It looks the record up through the transport service and,
 * only when one is found, hands the whole record to the file deletion service, which reads its Id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using TorvoLin;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDFileBCService", Type = typeof(IDataLinkGSDFileBCService))]
    public class DataLinkGSDFileBCServiceImpl : IDataLinkGSDFileBCService
    {
        [AppResource("Project.TransportGSDFileAService")]
        public ITransportGSDFileAService TransportFileService;

        [AppResource("Project.DataLinkGSDFileBBService")]
        public IDataLinkGSDFileBBService DataLinkFileService;

        public void DeleteFileByName(string param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("删除项目的GSD文件...");
            var fileJToken = this.TransportFileService.GetFileByName(param);
            // An unknown name is not treated as an error here; the method just logs completion and
            // returns.
            if (fileJToken != null)
            {
                this.DataLinkFileService.DeleteFile(fileJToken);
            }
            logger.Debug("删除完成");
        }
    }
}
