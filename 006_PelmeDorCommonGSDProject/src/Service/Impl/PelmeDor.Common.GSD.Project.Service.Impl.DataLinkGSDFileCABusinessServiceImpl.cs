/*
 * Adds a GSD file by name through the injected data-link service and returns the new file's id.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.DataLinkGSDFileCABusinessService", Type = typeof(IDataLinkGSDFileCABusinessService))]
    public class DataLinkGSDFileCABusinessServiceImpl : IDataLinkGSDFileCABusinessService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        [AppResource("Project.DataLinkGSDFileCAService")]
        public IDataLinkGSDFileCAService FileService;
        
        public string AddFileByName(string param)
        {
            string fileId = null;
            // Any exception from the service is logged and swallowed, so null means either a
            // failure or a null id from the service.
            try
            {
                fileId = FileService.AddFileByName(param);
            } catch(Exception ex)
            {
                log.Error(ex, "GSD文件添加失败");
            }
            return fileId;
        }
    }
}
