/*
 * Builds the display form of one submodule. It copies the token and adds the category and
 * subcategory names, the name and info texts, and the input and output data lengths. Each value
 * comes from a separate lookup keyed by the submodule's Id as ParentId, with a Category string
 * selecting which value is wanted.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD子模块传递相关服务B的实现。
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDSubModuleBService",
        Type = typeof(ITransportGSDSubModuleBService)
    )]
    public class TransportGSDSubModuleBServiceImpl : ITransportGSDSubModuleBService
    {
        #region 日志组件
        /// <summary>
        /// 类型的静态日志记录器。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 应用资源
        /// <summary>
        /// 项目的GSD分类传递相关服务B。
        /// </summary>
        [AppResource("Project.TransportGSDCategoryBService")]
        public ITransportGSDCategoryBService CategoryService;
        /// <summary>
        /// 项目的GSD文本传递相关服务B。
        /// </summary>
        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;
        /// <summary>
        /// 项目的GSD数据长度引用传递相关服务B。
        /// </summary>
        [AppResource("Project.TransportGSDDataLengthReferenceBService")]
        public ITransportGSDDataLengthReferenceBService DataLengthReferenceService;
        #endregion

        #region 功能方法
        /// <summary>
        /// 获取一个子模块。
        /// </summary>
        /// <param name="param">模块的标志。</param>
        /// <returns>
        /// 获取到的子模块或为空表示无法获取。
        /// </returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取项目的GSD子模块...");
            // DeepClone keeps the caller's token unchanged while fields are added to the copy.
            JToken module = param.DeepClone();
            string id = param.Value<string>("Id");
            JToken categoryParam = new JObject();
            categoryParam["ParentId"] = id;
            categoryParam["Category"] = "Category";
            // CategoryName is set only when a category token is found. The value written is that
            // token's Name, which may itself be null.
            JToken categoryJToken = this.CategoryService.GetCategoryByReference(categoryParam);
            if (categoryJToken != null)
            {
                string name = categoryJToken.Value<string>("Name");
                module["CategoryName"] = name;
            }
            JToken subCategoryParam = new JObject();
            subCategoryParam["ParentId"] = id;
            subCategoryParam["Category"] = "SubCategory";
            JToken subCategoryJToken = this.CategoryService.GetCategoryByReference(subCategoryParam);
            if (subCategoryJToken != null)
            {
                string name = subCategoryJToken.Value<string>("Name");
                module["SubCategoryName"] = name;
            }
            JToken textNParam = new JObject();
            textNParam["ParentId"] = id;
            textNParam["Category"] = "Name";
            // Name and Info are overwritten only by non-empty texts; otherwise the copy keeps
            // whatever the source token held.
            string textN = this.TextService.GetTextByReference(textNParam);
            if (!String.IsNullOrEmpty(textN))
            {
                module["Name"] = textN;
            }
            JToken textIParam = new JObject();
            textIParam["ParentId"] = id;
            textIParam["Category"] = "Info";
            string textI = this.TextService.GetTextByReference(textIParam);
            if (!String.IsNullOrEmpty(textI))
            {
                module["Info"] = textI;
            }
            // The lengths are written whatever GetLengthByCategory returns, so the starting value
            // of 0 never reaches the result.
            int inputRefLength = 0;
            JToken inputParam = new JObject();
            inputParam["ParentId"] = id;
            inputParam["Category"] = "Input";
            inputRefLength = this.DataLengthReferenceService.GetLengthByCategory(inputParam);
            module["InputLength"] = inputRefLength;
            int outputRefLength = 0;
            JToken outputParam = new JObject();
            outputParam["ParentId"] = id;
            outputParam["Category"] = "Output";
            outputRefLength = this.DataLengthReferenceService.GetLengthByCategory(outputParam);
            module["OutputLength"] = outputRefLength;
            log.Debug("获取完成");
            // The copy is returned even when none of the lookups found anything.
            return module;
        }
        #endregion
    }
}
