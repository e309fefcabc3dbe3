/*
 * Adds a list of GSD files by path, passing each non-empty entry in array order to the single-file
 * validate-and-add service. A null or empty array, before or after conversion to strings, ends the
 * method without adding anything.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "DataLinkGSDFileEBService", Type = typeof(IDataLinkGSDFileEBService))]
    public class DataLinkGSDFileEBServiceImpl : IDataLinkGSDFileEBService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkGSDFileEAService")]
        public IDataLinkGSDFileEAService FileService;

        public void AddFileList(JArray param) {
            log.Debug("添加GSD文件列表...");

            do {
                if(param == null) break;
                if(param.Count < 1) break;

                var fileList = param.ToObject<List<string>>();
                if(fileList == null) break;
                if(fileList.Count < 1) break;

                foreach (var fileName in fileList) {
                    // Null and empty entries are skipped. A file rejected by the check simply ends
                    // its own add, so later entries are still processed.
                    if(string.IsNullOrEmpty(fileName)) continue;
                    FileService.AddFile(fileName);
                }
            } while(false);

            log.Debug("添加完成");
        }
    }
}
