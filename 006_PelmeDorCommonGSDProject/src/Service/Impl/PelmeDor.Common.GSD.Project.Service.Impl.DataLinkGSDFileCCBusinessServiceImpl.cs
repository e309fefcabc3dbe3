/*
 * Forwards a JSON array of files to delete to the injected data-link service. It has no handling
 * of its own, so any exception from that service reaches the caller.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.DataLinkGSDFileCCBusinessService", Type = typeof(IDataLinkGSDFileCCBusinessService))]
    public class DataLinkGSDFileCCBusinessServiceImpl : IDataLinkGSDFileCCBusinessService
    {
        [AppResource("Project.DataLinkGSDFileCCService")]
        public IDataLinkGSDFileCCService FileService;
        
        public void DeleteFileList(Newtonsoft.Json.Linq.JArray param)
        {
            FileService.DeleteFileList(param);
        }
    }
}
