/*
 * Looks up a text reference by its key, a ParentId plus an optional Category, through the
 * /Text/GetReferenceByKey request of the injected event server client. The input is checked and
 * rebuilt into a new object holding only those two fields, and the JSON result is returned. Null
 * comes back when the input is null, ParentId is empty, the request fails or the result is not a
 * JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceAEService", Type = typeof(ITextReferenceAEService))]
    public class TextReferenceAEServiceImpl : ITextReferenceAEService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public JToken GetReferenceByKey(JToken param) {
            log.Debug("调用数据库模块获取文本引用...");
            JToken referenceJToken = null;
            do {
                if (param == null) {
                    break;
                }
                var parentId = param.Value<string>("ParentId");
                if (string.IsNullOrEmpty(parentId)) {
                    break;
                }
                var category = param.Value<string>("Category");
                log.Debug("调用数据库模块获取文本引用");
                // Only ParentId and Category are forwarded, so other fields of the input, such as
                // a Name, are not sent.
                JToken condition = new JObject();
                condition["ParentId"] = parentId;
                condition["Category"] = category;
                ServerClient.CreateRequest("/Text/GetReferenceByKey", condition).Success((referenceObject) => {
                    log.Debug("数据库模块成功获取文本引用");
                    referenceJToken = referenceObject as JToken;
                }
                ).Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取文本引用");
                }
                ).Request();
            }
            while (false);
            log.Debug("获取完成");
            return referenceJToken;
        }

    }

}
