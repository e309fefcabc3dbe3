/*
 * Returns the text data of a parent's resource using two lookups. The BD service finds the
 * resource record for the parent id, and the AC service reads the data stored under that record's
 * Id. An empty parent id or no record found returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextResourceCCService", Type = typeof(ITextResourceCCService))]
    public class TextResourceCCServiceImpl : ITextResourceCCService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("TextResourceACService")]
        public ITextResourceACService ResourceAService;

        [AppResource("TextResourceBDService")]
        public ITextResourceBDService ResourceBService;

        public string GetResourceByParentId(string param) {
            log.Debug("根据父项获取文本资源...");
            string data = null;
            do {
                if (string.IsNullOrEmpty(param)) {
                    break;
                }
                var resourceJToken = ResourceBService.GetResourceByParentId(param);
                if (resourceJToken == null) {
                    break;
                }
                // The record's Id links the two lookups, because the data itself is not part of
                // the record.
                var id = resourceJToken.Value<string>("Id");
                data = ResourceAService.GetResource(id);
            }
            while (false);
            log.Debug("获取完成");
            return data;
        }

    }

}
