/*
 * Returns the name of a parent's text reference by asking the injected AD service for the
 * reference and reading its Name field. A null or empty parent id, or no reference found, returns
 * null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceBCService", Type = typeof(ITextReferenceBCService))]
    public class TextReferenceBCServiceImpl : ITextReferenceBCService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public ITextReferenceADService ReferenceService;

        public string GetNameByParentId(string param) {
            log.Debug("根据父项获取文本引用名称...");
            string name = null;
            do {
                if (string.IsNullOrEmpty(param)) {
                    break;
                }
                var referenceJToken = ReferenceService.GetReferenceByParentId(param);
                if (referenceJToken == null) {
                    break;
                }
                // Value<string> gives null when the reference JSON has no Name property.
                name = referenceJToken.Value<string>("Name");
            }
            while (false);
            log.Debug("获取名称");
            return name;
        }

    }

}
