/*
 * Builds an enriched copy of a GSD module record by adding looked-up names, texts and data lengths
 * to it. GetModule clones the input and then queries the category service, the text service and
 * the data-length service. Each query uses the record's Id as ParentId plus a Category value, and
 * each answer is written onto the clone. The input token itself is left unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 定义实现传输GSD模块数据相关的方法的类
    /// </summary>
    [AppService(Name = "Project.TransportGSDModuleBService", Type = typeof(ITransportGSDModuleBService))]
    public class TransportGSDModuleBServiceImpl : ITransportGSDModuleBService
    {
        [AppResource("Project.TransportGSDCategoryBService")]
        public ITransportGSDCategoryBService CategoryService;

        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        [AppResource("Project.TransportGSDDataLengthReferenceBService")]
        public ITransportGSDDataLengthReferenceBService DataLengthReferenceService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public JToken GetModule(JToken param)
        {
            log.Debug("获取项目的GSD子模块...");
            // The deep clone keeps the added fields out of the caller's token. All lookups still
            // use the Id read from the original.
            JToken moduleJToken = param.DeepClone();
            string id = param.Value<string>("Id");
            // 获取主分类名称
            JToken categoryReferenceParam = new JObject();
            categoryReferenceParam["ParentId"] = id;
            categoryReferenceParam["Category"] = "Category";
            JToken categoryJToken = CategoryService.GetCategoryByReference(categoryReferenceParam);
            // A missing category leaves CategoryName absent rather than null. SubCategoryName
            // below behaves the same way.
            if (categoryJToken != null)
            {
                string categoryName = categoryJToken.Value<string>("Name");
                moduleJToken["CategoryName"] = categoryName;
            }
            // 获取子分类名称
            JToken subCategoryReferenceParam = new JObject();
            subCategoryReferenceParam["ParentId"] = id;
            subCategoryReferenceParam["Category"] = "SubCategory";
            JToken subCategoryJToken = CategoryService.GetCategoryByReference(subCategoryReferenceParam);
            if (subCategoryJToken != null)
            {
                string subCategoryName = subCategoryJToken.Value<string>("Name");
                moduleJToken["SubCategoryName"] = subCategoryName;
            }
            // 获取名称
            JToken nameTextParam = new JObject();
            nameTextParam["ParentId"] = id;
            nameTextParam["Category"] = "Name";
            string name = TextService.GetTextByReference(nameTextParam);
            // Null or empty text leaves any Name already on the clone untouched, so a Name copied
            // from the input survives. Info below behaves the same way.
            if (!string.IsNullOrEmpty(name))
            {
                moduleJToken["Name"] = name;
            }
            JToken infoTextParam = new JObject();
            infoTextParam["ParentId"] = id;
            infoTextParam["Category"] = "Info";
            string info = TextService.GetTextByReference(infoTextParam);
            if (!string.IsNullOrEmpty(info))
            {
                moduleJToken["Info"] = info;
            }
            // 获取数据长度
            int inputLength = 0;
            JToken inputLengthParam = new JObject();
            inputLengthParam["ParentId"] = id;
            inputLengthParam["Category"] = "Input";
            inputLength = DataLengthReferenceService.GetLengthByCategory(inputLengthParam);
            moduleJToken["InputLength"] = inputLength;
            int outputLength = 0;
            JToken outputLengthParam = new JObject();
            outputLengthParam["ParentId"] = id;
            outputLengthParam["Category"] = "Output";
            outputLength = DataLengthReferenceService.GetLengthByCategory(outputLengthParam);
            moduleJToken["OutputLength"] = outputLength;
            log.Debug("获取完成");
            return moduleJToken;
        }
    }
}
