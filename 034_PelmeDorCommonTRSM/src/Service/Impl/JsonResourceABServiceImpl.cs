/*
 * Deletes a resource's content file. It finds the file with the same ResourcePath, ProductFamily
 * and Json folder rules that the AA service uses when it writes. An empty id or missing
 * ResourcePath skips the delete, and a file that does not exist is not treated as an error.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.IO;

namespace PelmeDor.Common.TRSM.Service.Impl {
	[AppService(Name = "JsonResourceABService", Type = typeof(IJsonResourceABService))]
	public class JsonResourceABServiceImpl : IJsonResourceABService {
        private static Logger log = LogManager.GetCurrentClassLogger();


		[AppResource("ResourcePath")]
		public string ResourcePath;
		[AppResource("ProductFamily")]
		public string ProductFamily;


        public void DeleteResource(string param) {
            log.Debug("删除JSON资源...");
            do {
                // 判断传入的ID是否有效
                if (string.IsNullOrEmpty(param))
                    break;

                // 判断是否获取了存放目录
                if (string.IsNullOrEmpty(ResourcePath))
                    break;

                // 获取资源文件所在目录
                string filePath = ResourcePath;
                // Without ProductFamily the file is looked for directly under ResourcePath\Json.
                // Both settings must match the ones used when the file was written.
                if (!string.IsNullOrEmpty(ProductFamily)) {
                    filePath = Path.Combine(ResourcePath, ProductFamily);
                }
                var jsonsPath = Path.Combine(filePath, "Json");

                // 将资源ID作为JSON文件名
                string jsonFileName = param + ".json";

                // 连接文件路径信息
                string jsonFilePath = Path.Combine(jsonsPath, jsonFileName);

                // 如果文件存在则删除文件
                if (File.Exists(jsonFilePath)) {
                    // A failed delete is logged and swallowed, so the caller cannot tell it apart
                    // from a successful one.
                    try {
                        File.Delete(jsonFilePath);
                    } catch (System.Exception e) {
                        log.Error(e, "无法删除文件: Path: " + jsonFilePath);
                    }
                }
            } while (false);
            log.Debug("删除完成");
		}
	}
}
