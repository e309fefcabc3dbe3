/*
 * Deletes the .bin file for a resource id from the same folder layout the add path writes to:
 * ResourcePath, then ProductFamily when it is set, then Binary. A missing file is skipped, and a
 * failed delete is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using System.IO;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceABService", Type = typeof(IBinaryResourceABService))]
    public class BinaryResourceABServiceImpl : IBinaryResourceABService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ResourcePath")]
        public String ResourcePath;

        [AppResource("ProductFamily")]
        public String ProductFamily;

        public void DeleteResource(string param) {
            log.Debug("删除二进制资源...");
            // An empty id or an unset ResourcePath skips all file work, so only the debug logs
            // run.
            if (!string.IsNullOrEmpty(param) && !string.IsNullOrEmpty(ResourcePath)) {
                String rootPath = ResourcePath;
                if (!string.IsNullOrEmpty(ProductFamily)) {
                    rootPath = Path.Combine(ResourcePath, ProductFamily);
                }
                String basePath = Path.Combine(rootPath, "Binary");
                String filename = param + ".bin";
                String filePath = Path.Combine(basePath, filename);
                if (File.Exists(filePath)) {
                    try {
                        File.Delete(filePath);
                    } catch (Exception ex) {
                        log.Error(ex, "无法删除文件: Path: " + filePath);
                    }
                }
            }
            log.Debug("删除完成");
        }
    }
}
