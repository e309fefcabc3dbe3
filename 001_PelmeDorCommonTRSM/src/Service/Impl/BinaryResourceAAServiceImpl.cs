/*
 * Writes a resource's bytes, received as a JSON number array, to a .bin file named after the
 * resource id. The target folder is ResourcePath, then ProductFamily when it is set, then Binary,
 * and the folder is created if it is missing. A failure to create the folder or to write the file
 * is logged and swallowed, so the caller gets no signal.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Text;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceAAService", Type = typeof(IBinaryResourceAAService))]
    public class BinaryResourceAAServiceImpl : IBinaryResourceAAService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ResourcePath")]
        public String ResourcePath;

        [AppResource("ProductFamily")]
        public String ProductFamily;

        public void AddResource(string resourceId, JArray jarray) {
            log.Debug("添加二进制资源...");
            byte[] data = null;
            // Without an id there is no file name, so data stays null and nothing is written.
            if (!string.IsNullOrEmpty(resourceId)) {
                data = BinaryResourceHelper.GetBytes(jarray);
            }
            if (null != data && data.Length > 0 && !string.IsNullOrEmpty(ResourcePath)) {
                String rootPath = ResourcePath;
                // With ResourcePath R and ProductFamily F the file lands at R/F/Binary/{id}.bin;
                // with no family it lands at R/Binary/{id}.bin.
                if (!string.IsNullOrEmpty(ProductFamily)) {
                    rootPath = Path.Combine(ResourcePath, ProductFamily);
                }
                String basePath = Path.Combine(rootPath, "Binary");
                bool directoryReady = true;
                if (!Directory.Exists(basePath)) {
                    try {
                        Directory.CreateDirectory(basePath);
                    } catch (Exception ex) {
                        log.Error(ex, "无法创建目录: Path: " + basePath);
                        directoryReady = false;
                    }
                }
                // If CreateDirectory failed, the write is skipped and WriteAllBytes is never
                // called on a missing folder.
                if (directoryReady) {
                    String filename = resourceId + ".bin";
                    String filePath = Path.Combine(basePath, filename);
                    try {
                        File.WriteAllBytes(filePath, data);
                    } catch (Exception ex) {
                        log.Error(ex, "无法写入文件: Path: " + filePath);
                    }
                }
            }
            log.Debug("添加完成");
        }
    }
}
