/*
 * Builds a category view from a stored category record by adding its texts. GetCategory copies the
 * input, then asks the text service for the texts referenced from the category's Id under the
 * reference categories "Name" and "Info". Any non-empty result is written into the copy's Name or
 * Info field, and the input token is left unchanged.
 */
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "TransportGSDCategoryAService", Type = typeof(ITransportGSDCategoryAService))]
    public class TransportGSDCategoryAServiceImpl : ITransportGSDCategoryAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        public JToken GetCategory(JToken param)
        {
            log.Debug("获取GSD分类...");
            // Deep copy, so adding Name and Info does not modify the caller's token.
            var categoryJToken = param.DeepClone();
            var id = param.Value<string>("Id");

            var nameParamJToken = new JObject();
            nameParamJToken["ParentId"] = id;
            nameParamJToken["Category"] = "Name";
            var categoryNameString = TextService.GetTextByReference(nameParamJToken);
            // An empty or missing text leaves any Name already present in the record as it was;
            // the Info step below behaves the same way.
            if (!string.IsNullOrEmpty(categoryNameString))
            {
                categoryJToken["Name"] = categoryNameString;
            }
            var infoParamJToken = new JObject();
            infoParamJToken["ParentId"] = id;
            infoParamJToken["Category"] = "Info";
            var categoryInfoString = TextService.GetTextByReference(infoParamJToken);
            if (!string.IsNullOrEmpty(categoryInfoString))
            {
                categoryJToken["Info"] = categoryInfoString;
            }

            log.Debug("获取完成");
            return categoryJToken;
        }
    }
}
