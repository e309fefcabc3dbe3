/*
 * Lists every .xml file directly inside a folder and summarizes each one through the injected file
 * service, collecting the results into a JSON array.
 */
using System.IO;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDFileBBHardwareService", Type = typeof(IGSDFileBBHardwareService))]
    public class GSDFileBBHardwareServiceImpl : IGSDFileBBHardwareService
    {
        [AppResource("GSDFileBAHardwareService")]
        public IGSDFileBAHardwareService FileService;

        public JArray GetFileList(string param)
        {
            log.Debug("获取GSD文件列表...");

            JArray view = null;

            if (Directory.Exists(param))
            {
                // Only the top level of the folder is searched; subfolders are not scanned.
                string[] pathArray = Directory.GetFiles(param, "*.xml");
                if(pathArray != null && pathArray.Length > 0)
                {
                    view = new JArray();

                    foreach (string path in pathArray)
                    {
                        JToken fileView = FileService.GetFile(path);
                        // Files that fail to load come back as null and are left out instead of
                        // stopping the scan.
                        if(fileView == null)
                        {
                            continue;
                        }

                        view.Add(fileView);
                    }
                }
            }

            log.Debug("获取完成");

            // A missing folder, a folder with no .xml files, or one whose files all fail gives
            // null, not an empty array.
            if (view != null && view.Count > 0)
            {
                return view;
            }

            return null;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
