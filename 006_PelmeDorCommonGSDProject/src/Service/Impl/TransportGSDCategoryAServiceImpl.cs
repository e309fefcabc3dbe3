/*
 * Builds a GSD category for display by copying the input token and filling in its Name and Info
 * from the text B service. The service is asked twice, each time with the category Id as ParentId,
 * once with the label "Name" and once with "Info".
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    ///  GSD分类A程序服务接口的调用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDCategoryAService", Type = typeof(ITransportGSDCategoryAService))]
    public class TransportGSDCategoryAServiceImpl : ITransportGSDCategoryAService
    {
        /// <summary>
        /// GSD文本B程序服务
        /// </summary>
        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取GSD分类
        /// </summary>
        /// <param name="param">
        /// json格式
        /// 名称 使用者提供的参数名及参数类型
        /// Id 类型 string 分类标识
        /// </param>
        /// <returns>
        /// json格式
        /// 名称 使用者提供的参数名及参数类型
        /// Name 类型 string 分类名称
        /// Info 类型 string 分类信息
        /// </returns>
        public JToken GetCategory(JToken param)
        {
            log.Debug("获取项目的GSD分类...");

            // Working on a deep copy leaves the caller's token unchanged, and every input field,
            // including Id, is carried into the result.
            JToken category = param.DeepClone();

            string categoryId = param.Value<string>("Id");

            //调用引用服务获取名称
            JToken nameReferenceParam = new JObject();
            nameReferenceParam["ParentId"] = categoryId;
            nameReferenceParam["Category"] = "Name";
            // These labels are the same Category strings that the category A data-link service
            // writes when it adds text references.
            string name = this.TextService.GetTextByReference(nameReferenceParam);
            // An empty or null text leaves any Name already in the input untouched instead of
            // overwriting it with nothing.
            if (!string.IsNullOrEmpty(name))
            {
                category["Name"] = name;
            }

            //调用引用服务获取信息
            JToken infoReferenceParam = new JObject();
            infoReferenceParam["ParentId"] = categoryId;
            infoReferenceParam["Category"] = "Info";
            // The Info lookup is made whether or not a Name was found.
            string info = this.TextService.GetTextByReference(infoReferenceParam);
            if (!string.IsNullOrEmpty(info))
            {
                category["Info"] = info;
            }

            log.Debug("获取完成");
            return category;
        }
    }
}
