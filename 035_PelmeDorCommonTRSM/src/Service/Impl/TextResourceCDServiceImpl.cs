/*
 * Returns the text data of the resource matching a JSON key. The BE service finds the resource
 * record from the whole input, and the AC service reads the data stored under its Id. A null input
 * or no matching record returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextResourceCDService", Type = typeof(ITextResourceCDService))]
    public class TextResourceCDServiceImpl : ITextResourceCDService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("TextResourceACService")]
        public ITextResourceACService ResourceAService;

        [AppResource("TextResourceBEService")]
        public ITextResourceBEService ResourceBService;
        public string GetResourceByKey(JToken param) {
            log.Debug("根据条件获取文本资源...");
            string data = null;
            do {
                if (param == null) {
                    break;
                }
                // The input is passed as is, so the BE service decides which fields form the key.
                var resourceJToken = ResourceBService.GetResourceByKey(param);
                if (resourceJToken == null) {
                    break;
                }
                var id = resourceJToken.Value<string>("Id");
                data = ResourceAService.GetResource(id);
            }
            while (false);
            log.Debug("获取完成");
            return data;
        }

    }
}
