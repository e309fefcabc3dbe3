/*
 * Returns the Name of the text reference matching a key by passing the JSON input straight to the
 * injected AE service and reading the result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceBDService", Type = typeof(ITextReferenceBDService))]
    public class TextReferenceBDServiceImpl : ITextReferenceBDService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public ITextReferenceAEService ReferenceService;

        public string GetNameByKey(JToken param) {
            log.Debug("根据参数获取文本引用名称...");
            string name = null;
            // There is no input check here. The AE service returns null for a null input or an
            // empty ParentId, which leads to a null name.
            var referenceJToken = ReferenceService.GetReferenceByKey(param);
            if (referenceJToken == null) {
            } else {
                name = referenceJToken.Value<string>("Name");
            }
            log.Debug("获取名称");
            return name;
        }

    }

}
