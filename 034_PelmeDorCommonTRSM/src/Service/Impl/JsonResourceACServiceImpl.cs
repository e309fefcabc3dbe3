/*
 * Reads a resource's JSON content back from the file the AA service writes, using the same
 * ResourcePath, ProductFamily and Json folder layout. The first character of the text picks the
 * parser: object, array, or any other JSON value. The result is null when the id or path setting
 * is empty, the file is absent or empty, or reading or parsing fails.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.IO;

namespace PelmeDor.Common.TRSM.Service.Impl {
	[AppService(Name = "JsonResourceACService", Type = typeof(IJsonResourceACService))]
	public class JsonResourceACServiceImpl : IJsonResourceACService {
        private static Logger log = LogManager.GetCurrentClassLogger();


		[AppResource("ResourcePath")]
		public string ResourcePath;
		[AppResource("ProductFamily")]
		public string ProductFamily;


        /// <summary>
        /// jtoken stays null until a parse succeeds, and every break leads to the final return.
        /// Null is therefore the only failure signal that callers such as the CC and CD services
        /// receive.
        /// </summary>
        public JToken GetResource(string param) {
            log.Debug("获取JSON资源...");
            JToken jtoken = null;
            do {
                // 判断传入的ID是否有效
                if (string.IsNullOrEmpty(param))
                    break;

                // 判断是否获取了存放目录
                if (string.IsNullOrEmpty(ResourcePath))
                    break;

                // 获取资源文件所在目录
                string filePath = ResourcePath;
                if (!string.IsNullOrEmpty(ProductFamily)) {
                    filePath = Path.Combine(ResourcePath, ProductFamily);
                }
                var jsonsPath = Path.Combine(filePath, "Json");

                // 将资源ID作为JSON文件名
                string jsonFileName = param + ".json";

                // 连接文件路径信息
                string jsonFilePath = Path.Combine(jsonsPath, jsonFileName);

                // 如果文件存在则读取文件内容
                if (File.Exists(jsonFilePath)) {

                    // 读取文件
                    string text = null;
                    // A read failure breaks out at once; the checks that follow rely on text
                    // having been read.
                    try {
                        text = File.ReadAllText(jsonFilePath);
                    } catch (System.Exception e) {
                        log.Error(e, "无法读取文件: Path: " + jsonFilePath);
                        break;
                    }

                    // 判断文件内容是否有效
                    if (string.IsNullOrEmpty(text))
                        break;

                    // 判断文件内容的第一个字符
                    char firstChar = text[0];

                    // 字符左括号表示文件内容为JSON对象
                    if (firstChar == '{') {
                        // A file that starts with { but holds broken JSON is logged and yields
                        // null; it does not fall back to JToken.Parse.
                        try {
                            jtoken = JObject.Parse(text);
                        } catch (System.Exception e) {
                            log.Error(e, "无法将字符串转化为JObject: Text: " + text);
                        }
                    }
                    // 字符左方括号表示文件内容为JSON数组
                    else if (firstChar == '[') {
                        try {
                            jtoken = JArray.Parse(text);
                        } catch (System.Exception e) {
                            log.Error(e, "无法将字符串转化为JArray: Text: " + text);
                        }
                    }
                    // 否则文件为其他的值
                    else {
                        // Text with leading whitespace also lands here, because its first
                        // character is neither { nor [. JToken.Parse still accepts an object or
                        // array after the whitespace.
                        try {
                            jtoken = JToken.Parse(text);
                        } catch (System.Exception e) {
                            log.Error(e, "无法将字符串转化为JValue: Text: " + text);
                        }
                    }
                }
            } while (false);
            log.Debug("获取完成");
            return jtoken;
		}
	}
}
