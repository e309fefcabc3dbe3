/*
 * Writes a resource's JSON content to disk as ResourcePath[/ProductFamily]/Json/resourceId.json,
 * creating the folder when it does not exist. Both path fields are injected settings. The AB and
 * AC services build the same path from the same settings, so a layout change here must be repeated
 * there. Failures to create the folder or write the file are logged, not thrown.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.IO;

namespace PelmeDor.Common.TRSM.Service.Impl {
	[AppService(Name = "JsonResourceAAService", Type = typeof(IJsonResourceAAService))]
	public class JsonResourceAAServiceImpl : IJsonResourceAAService {
        private static Logger log = LogManager.GetCurrentClassLogger();


		[AppResource("ResourcePath")]
		public string ResourcePath;
		[AppResource("ProductFamily")]
		public string ProductFamily;


        /// <summary>
        /// Each check breaks out of the do/while(false) block, so an empty id, null content or
        /// missing ResourcePath skips the write but still logs completion.
        /// </summary>
        public void AddResource(string resourceId, JToken jtoken) {
            log.Debug("添加JSON资源...");
            do {
                // 判断传入的ID和资源内容是否有效
                if (string.IsNullOrEmpty(resourceId))
                    break;
                if (jtoken == null)
                    break;
                string text = jtoken.ToString();
                if (string.IsNullOrEmpty(text))
                    break;

                // 判断是否获取了存放目录
                if (string.IsNullOrEmpty(ResourcePath))
                    break;

                // 获取资源文件所在目录
                string filePath = ResourcePath;
                // Example: ResourcePath C:\data with ProductFamily P1 gives C:\data\P1\Json; with
                // no ProductFamily the folder is C:\data\Json.
                if (!string.IsNullOrEmpty(ProductFamily)) {
                    filePath = Path.Combine(ResourcePath, ProductFamily);
                }
                var jsonsPath = Path.Combine(filePath, "Json");

                // 如果目录不存在则先创建目录
                if (!Directory.Exists(jsonsPath)) {
                    try {
                        Directory.CreateDirectory(jsonsPath);
                    } catch (System.Exception e) {
                        log.Error(e, "无法创建目录: Path: " + jsonsPath);
                        break;
                    }
                }

                // 将资源ID作为JSON文件名
                string jsonFileName = resourceId + ".json";

                // 将资源以文件的形式存放
                string jsonFilePath = Path.Combine(jsonsPath, jsonFileName);
                // WriteAllText replaces an existing file, so adding again with the same id
                // overwrites the earlier content.
                try {
                    File.WriteAllText(jsonFilePath, text);
                } catch (System.Exception e1) {
                    log.Error(e1, "无法写入文件: Path: " + jsonFilePath);
                }
            } while (false);
            log.Debug("添加完成");
		}
	}
}
