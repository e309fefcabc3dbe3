/*
 * Wraps the folder listing from the injected list service in an object that holds the folder path
 * as IndexPath and the file summaries as FileList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.IO;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDFileBCHardwareService", Type = typeof(IGSDFileBCHardwareService))]
    public class GSDFileBCHardwareServiceImpl : IGSDFileBCHardwareService
    {
        [AppResource("GSDFileBBHardwareService")]
        public IGSDFileBBHardwareService FileService;

        public JToken GetFileList(string param)
        {
            log.Debug("获取GSD文件列表...");

            JToken view = null;

            // A null, empty or missing folder returns null; an existing folder with no usable
            // files still gets an object with IndexPath and no FileList key.
            if(!string.IsNullOrEmpty(param) && Directory.Exists(param))
            {
                view = new JObject();

                view["IndexPath"] = param;

                JArray listView = FileService.GetFileList(param);
                if (listView != null && listView.Count > 0)
                {
                    view["FileList"] = listView;
                }
            }

            log.Debug("获取完成");
            return view;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
