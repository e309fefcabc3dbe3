/*
 * Deletes a list of GSD files by name, passing each non-empty name to an injected single-file
 * delete service. A null or empty array, before or after conversion to strings, ends the method
 * with nothing deleted.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "DataLinkGSDFileDBService", Type = typeof(IDataLinkGSDFileDBService))]
    public class DataLinkGSDFileDBServiceImpl : IDataLinkGSDFileDBService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkGSDFileCBService")]
        public IDataLinkGSDFileCBService FileService;

        public void DeleteFileList(JArray param) {
            log.Debug("删除GSD文件列表...");

            do {
                if(param == null) break;
                if(param.Count < 1) break;

                var fileList = param.ToObject<List<string>>();
                if(fileList == null) break;
                if(fileList.Count < 1) break;

                foreach (var fileName in fileList) {
                    // Null and empty entries are skipped, so ["a.xml", "", null] deletes a.xml
                    // alone. A duplicate name is passed on once per occurrence.
                    if(string.IsNullOrEmpty(fileName)) continue;
                    FileService.DeleteFileByName(fileName);
                }
            } while(false);

            log.Debug("删除完成");
        }
    }
}
