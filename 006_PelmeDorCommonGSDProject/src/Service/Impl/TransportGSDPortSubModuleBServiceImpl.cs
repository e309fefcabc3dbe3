/*
 * Builds a port submodule view by cloning its record and adding category names and texts found
 * through the record's Id. Four lookups use that Id as ParentId and differ only in Category. The
 * Category and SubCategory lookups go to the category service, and their Name field is copied. The
 * Name and Info lookups go to the text service. A lookup that finds nothing leaves its key out of
 * the view.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDPortSubModuleBService", Type = typeof(ITransportGSDPortSubModuleBService))]
    public class TransportGSDPortSubModuleBServiceImpl : ITransportGSDPortSubModuleBService
    {
        // 日志文件
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("Project.TransportGSDCategoryBService")]
        public ITransportGSDCategoryBService CategoryService;

        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        /// <summary>
        /// 获取项目的端口GSD子模块
        /// </summary>
        /// <param name="param"></param>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取项目的GSD端口子模块...");

            // 创建值对象
            JToken moduleJToken = param.DeepClone();

            string moduleId = param.Value<string>("Id");

            /** 获取分类名称 */
            // 创建参数
            JToken categoryParamJToken = new JObject();

            categoryParamJToken["ParentId"] = moduleId;
            categoryParamJToken["Category"] = "Category";

            // 获取分类
            JToken categoryJToken = this.CategoryService.GetCategoryByReference(categoryParamJToken);

            // Only the category's Name is copied, under CategoryName. A category that is found but
            // has no Name still writes a null CategoryName.
            if (categoryJToken != null)
            {
                string categoryName = categoryJToken.Value<string>("Name");

                moduleJToken["CategoryName"] = categoryName;
            }

            /** 获取子分类名称 */
            // 创建参数
            JToken subCategoryParamJToken = new JObject();

            subCategoryParamJToken["ParentId"] = moduleId;
            // SubCategory uses the same category service as above; only the Category value
            // differs.
            subCategoryParamJToken["Category"] = "SubCategory";

            // 获取分类
            JToken subCategoryJToken = this.CategoryService.GetCategoryByReference(subCategoryParamJToken);

            if (subCategoryJToken != null)
            {
                string subCategoryName = subCategoryJToken.Value<string>("Name");

                moduleJToken["SubCategoryName"] = subCategoryName;
            }

            /** 获取名称 */
            // 创建参数
            JToken nameParamJToken = new JObject();

            nameParamJToken["ParentId"] = moduleId;
            nameParamJToken["Category"] = "Name";

            // 获取文本
            string nameText = this.TextService.GetTextByReference(nameParamJToken);

            // An empty text result writes nothing, unlike a found category, which always writes
            // its name key.
            if (!string.IsNullOrEmpty(nameText))
            {
                moduleJToken["Name"] = nameText;
            }

            /** 获取信息 */
            // 创建参数
            JToken infoParamJToken = new JObject();

            infoParamJToken["ParentId"] = moduleId;
            infoParamJToken["Category"] = "Info";

            // 获取文本
            string infoText = this.TextService.GetTextByReference(infoParamJToken);

            if (!string.IsNullOrEmpty(infoText))
            {
                moduleJToken["Info"] = infoText;
            }

            log.Debug("获取完成");

            return moduleJToken;
        }
    }
}
