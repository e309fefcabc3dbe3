/*
 * Deletes several project GSD files in turn. It converts the JSON array to a list of strings and
 * hands each one to the single-file deletion service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDFileCCService", Type = typeof(IDataLinkGSDFileCCService))]
    public class DataLinkGSDFileCCServiceImpl : IDataLinkGSDFileCCService
    {
        [AppResource("Project.DataLinkGSDFileCBService")]
        public IDataLinkGSDFileCBService FileService;

        public void DeleteFileList(JArray param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("删除项目的GSD文件列表...");
            // A null or empty array skips all deletion and only logs completion.
            if (param != null && param.Count >= 1)
            {
                List<string> names = param.ToObject<List<string>>();
                if (names != null && names.Count >= 1)
                {
                    // Names are processed in array order, and a duplicate name is passed on each
                    // time it appears.
                    foreach (var name in names)
                    {
                        FileService.DeleteFile(name);
                    }
                }
            }
            logger.Debug("删除完成");
        }
    }
}
