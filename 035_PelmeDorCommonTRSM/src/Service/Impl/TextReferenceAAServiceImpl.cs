/*
 * Adds a text reference by checking the JSON input and sending its fields to the
 * /Text/AddReference request of the injected event server client. Missing input ends the method
 * early through the do/while(false) block, so only the closing debug message is logged. The new
 * reference's id is caught in the success callback. It is used only to log an error when it is
 * absent and is not returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceAAService", Type = typeof(ITextReferenceAAService))]
    public class TextReferenceAAServiceImpl : ITextReferenceAAService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public void AddReference(JToken param) {
            log.Debug("添加文本引用...");
            do {
                if (param == null) {
                    break;
                }
                var parentId = param.Value<string>("ParentId");
                if (string.IsNullOrEmpty(parentId)) {
                    break;
                }
                var name = param.Value<string>("Name");
                if (string.IsNullOrEmpty(name)) {
                    break;
                }
                var category = param.Value<string>("Category");
                var description = param.Value<string>("Description");
                log.Debug("调用数据库模块添加文本引用");
                string referenceId = null;
                // Category and Description are copied whether or not they were given. Only
                // ParentId and Name must be non-empty, as checked above.
                JToken condition = new JObject();
                condition["ParentId"] = parentId;
                condition["Category"] = category;
                condition["Name"] = name;
                condition["Description"] = description;
                ServerClient.CreateRequest("/Text/AddReference", condition)
                    .Success((referenceIdObject) => {
                        log.Debug("数据库模块成功添加文本引用");
                        referenceId = referenceIdObject as string;
                    }
                    ).Error((ex) => {
                        log.Error(ex, "数据库模块未能成功添加文本引用");
                    }
                    ).Request();
                // This is read right after Request() returns. It is empty unless the success
                // callback has already run and received a string.
                if (string.IsNullOrEmpty(referenceId)) {
                    log.Error("无法添加文本引用");
                }
            }
            while (false);
            log.Debug("添加完成");
        }

    }

}
