/*
 * Adds a text resource in two steps. First the ParentId, Category and Description go to the BA
 * service, which returns the new id. Then the AA service stores the Data text under that id.
 * Without a ParentId, or when no id comes back, nothing is stored.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextResourceCAService", Type = typeof(ITextResourceCAService))]
    public class TextResourceCAServiceImpl : ITextResourceCAService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("TextResourceAAService")]
        public ITextResourceAAService ResourceAService;

        [AppResource("TextResourceBAService")]
        public ITextResourceBAService ResourceBService;

        public void AddResource(JToken param) {
            log.Debug("添加文档资源...");
            do {
                if (param == null) {
                    break;
                }
                var parentId = param.Value<string>("ParentId");
                if (string.IsNullOrEmpty(parentId)) {
                    break;
                }
                var category = param.Value<string>("Category");
                var description = param.Value<string>("Description");
                var data = param.Value<string>("Data");
                JToken condition = new JObject();
                condition["ParentId"] = parentId;
                condition["Category"] = category;
                condition["Description"] = description;
                // The record must be created first because its id is the key the data is stored
                // under. A null or empty id stops before the data step. Data itself is not checked
                // and is passed on even when null.
                var id = ResourceBService.AddResource(condition);
                if (string.IsNullOrEmpty(id)) {
                    break;
                }
                ResourceAService.AddResource(id, data);
            } while (false);
            log.Debug("添加完成");
        }

    }

}
