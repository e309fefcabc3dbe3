/*
 * Reads a resource's .bin file from ResourcePath, then ProductFamily when it is set, then Binary,
 * and returns its bytes as a JSON number array. A missing input, a missing file, a read failure
 * and an empty file all yield null, so callers cannot tell these cases apart.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using PelmeDor.Common.TRSM;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceACService", Type = typeof(IBinaryResourceACService))]
    public class BinaryResourceACServiceImpl : IBinaryResourceACService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ResourcePath")]
        public String ResourcePath;

        [AppResource("ProductFamily")]
        public String ProductFamily;

        public JArray GetResource(string param) {
            log.Debug("获取二进制资源...");
            JArray resultJArray = null;
            if (!string.IsNullOrEmpty(param) && !string.IsNullOrEmpty(ResourcePath)) {
                String rootPath = ResourcePath;
                if (!string.IsNullOrEmpty(ProductFamily)) {
                    rootPath = Path.Combine(ResourcePath, ProductFamily);
                }
                String basePath = Path.Combine(rootPath, "Binary");
                // The id is used directly as the file name, matching the {id}.bin name that the
                // write path produces.
                String filename = param + ".bin";
                String filePath = Path.Combine(basePath, filename);
                if (File.Exists(filePath)) {
                    byte[] data = null;
                    try {
                        // A read error is logged and leaves data null, which falls through to the
                        // null result below.
                        data = File.ReadAllBytes(filePath);
                    } catch (Exception ex) {
                        log.Error(ex, "无法读取文件: Path: " + filePath);
                    }
                    if (null != data && data.Length > 0) {
                        // A file holding the bytes {7, 8} returns [7,8].
                        resultJArray = BinaryResourceHelper.GetJArray(data);
                    }
                }
            }
            log.Debug("获取完成");
            if (null != resultJArray && resultJArray.Count > 0) {
                return resultJArray;
            } else {
                return null;
            }
        }
    }
}
