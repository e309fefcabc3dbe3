/*
 * Looks up the text reference for a parent id by sending that id to /Text/GetReferenceByParentId
 * through the injected event server client and returning the JSON it receives. Null comes back for
 * a null or empty id, a failed request, or a success value that is not a JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceADService", Type = typeof(ITextReferenceADService))]
    public class TextReferenceADServiceImpl : ITextReferenceADService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public JToken GetReferenceByParentId(string param) {
            log.Debug("根据父项获取文本引用...");
            JToken referenceJToken = null;
            do {
                if (string.IsNullOrEmpty(param)) {
                    break;
                }
                log.Debug("调用数据库模块获取文本引用");
                ServerClient.CreateRequest("/Text/GetReferenceByParentId", param)
                    .Success((referenceObject) => {
                        log.Debug("数据库模块成功获取文本引用");
                        // The as cast turns a non-JToken success value into null instead of
                        // throwing. The BA and BC services treat null as not found.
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
