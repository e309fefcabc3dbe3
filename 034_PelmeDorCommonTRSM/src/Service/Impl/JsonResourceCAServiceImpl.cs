/*
 * Adds a resource in two steps. First the metadata goes to the database through the BA service.
 * Only when that returns a new id is the Data content written, through the AA service, to a file
 * named after that id. The order matters because the file name is the id that the database side
 * creates.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "JsonResourceCAService", Type = typeof(IJsonResourceCAService))]
    public class JsonResourceCAServiceImpl : IJsonResourceCAService {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource("JsonResourceAAService")]
        public IJsonResourceAAService ResourceAService;
        [AppResource("JsonResourceBAService")]
        public IJsonResourceBAService ResourceBService;



        public void AddResource(JToken param) {
            log.Debug("添加JSON资源...");
            do {
                // 检查参数的有效性
                if (param == null)
                    break;

                // 获取参数值
                string parentId = param.Value<string>("ParentId");
                // 判断参数的有效性
                if (string.IsNullOrEmpty(parentId))
                    break;
                // 获取资源固有属性的值
                string category = param.Value<string>("Category");
                // Expected input is, for example,
                // {"ParentId":"p1","Category":"c","Description":"d","Data":{...}}. Only ParentId
                // is required here. Without Data the record is still added, but AA writes no file.
                string description = param.Value<string>("Description");
                // 获取资源内容
                JToken resourceJToken = param["Data"];

                // 构造请求参数
                JToken requestJToken = new JObject();
                // Only these three keys are sent, named like JsonResourceEntity properties so the
                // server's ToObject call fills them; Data never goes to the database.
                requestJToken["ParentId"] = parentId;
                requestJToken["Category"] = category;
                requestJToken["Description"] = description;

                // 调用数据库模块添加资源
                string resourceId = ResourceBService.AddResource(requestJToken);

                // 判断添加资源是否成功
                if (string.IsNullOrEmpty(resourceId))
                    break;

                // 添加数据库中的JSON资源成功，则添加文件系统中的JSON资源
                ResourceAService.AddResource(resourceId, resourceJToken);
            } while (false);
            log.Debug("添加完成");

		}
	}
}
