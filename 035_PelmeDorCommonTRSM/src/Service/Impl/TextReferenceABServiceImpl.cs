/*
 * Renames a text reference by checking the JSON input for ReferenceId and Name and sending just
 * these two to /Text/UpdateReference through the injected event server client. A null parameter or
 * an empty field breaks out of the do/while(false) block and skips the request. Success and
 * failure are only logged, and nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceABService", Type = typeof(ITextReferenceABService))]
    public class TextReferenceABServiceImpl : ITextReferenceABService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public void UpdateReference(JToken param) {
            log.Debug("修改文本引用...");
            do {
                if (param == null) {
                    break;
                }
                var referenceId = param.Value<string>("ReferenceId");
                if (string.IsNullOrEmpty(referenceId)) {
                    break;
                }
                var name = param.Value<string>("Name");
                if (string.IsNullOrEmpty(name)) {
                    break;
                }
                log.Debug("调用数据库模块修改文本引用");
                // The request key is ReferenceId, not Id, which matches what the BA and BB
                // services build for an existing reference.
                JToken condition = new JObject();
                condition["ReferenceId"] = referenceId;
                condition["Name"] = name;
                ServerClient.CreateRequest("/Text/UpdateReference", condition)
                   .Success((_) => {
                       log.Debug("数据库模块成功修改文本引用");
                   }
                   ).Error((ex) => {
                       log.Error(ex, "数据库模块未能成功修改文本引用");
                   }
                   ).Request();
            } 
            while (false);
            log.Debug("修改完成");
        }

    }

}
