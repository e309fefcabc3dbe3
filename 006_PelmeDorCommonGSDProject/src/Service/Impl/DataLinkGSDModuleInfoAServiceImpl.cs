using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 定义实现GSD模块信息数据交互相关的方法的类
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDModuleInfoAService", Type = typeof(IDataLinkGSDModuleInfoAService))]
    public class DataLinkGSDModuleInfoAServiceImpl : IDataLinkGSDModuleInfoAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDCategoryReferenceAService")]
        public IDataLinkGSDCategoryReferenceAService CategoryReferenceService;

        [AppResource("Project.DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the new info ID, or null when the request fails or gives back no string.
        /// DataLinkGSDModuleAServiceImpl.AddModule ignores this return value.
        /// </summary>
        public string AddInfo(JToken addInfoParam, JToken infoJToken)
        {
            log.Debug("添加GSD模块信息...");
            string infoId = null;
            string parentId = addInfoParam.Value<string>("ParentId");
            // FileId is not stored in the info record itself. It is only forwarded to the
            // reference records.
            string fileId = addInfoParam.Value<string>("FileId");
            string categoryReference = infoJToken.Value<string>("CategoryReference");
            string subCategory1Reference = infoJToken.Value<string>("SubCategory1Reference");
            string nameTextId = infoJToken.Value<string>("NameTextId");
            string infoTextId = infoJToken.Value<string>("InfoTextId");
            string mainFamily = infoJToken.Value<string>("MainFamily");
            string productFamily = infoJToken.Value<string>("ProductFamily");
            string vendorName = infoJToken.Value<string>("VendorName");
            // This OrderNumber is a separate string field of the info token. It is not the integer
            // position that AddModuleList writes onto the module token.
            string orderNumber = infoJToken.Value<string>("OrderNumber");
            string hardwareRelease = infoJToken.Value<string>("HardwareRelease");
            string softwareRelease = infoJToken.Value<string>("SoftwareRelease");
            log.Debug("调用数据库模块添加GSD模块信息");
            // Missing fields become JSON nulls in the request, because Value<string> returns null
            // for an absent key.
            JToken addInfoJToken = new JObject();
            addInfoJToken["ParentId"] = parentId;
            addInfoJToken["CategoryReference"] = categoryReference;
            addInfoJToken["SubCategory1Reference"] = subCategory1Reference;
            addInfoJToken["NameTextId"] = nameTextId;
            addInfoJToken["InfoTextId"] = infoTextId;
            addInfoJToken["MainFamily"] = mainFamily;
            addInfoJToken["ProductFamily"] = productFamily;
            addInfoJToken["VendorName"] = vendorName;
            addInfoJToken["OrderNumber"] = orderNumber;
            addInfoJToken["HardwareRelease"] = hardwareRelease;
            addInfoJToken["SoftwareRelease"] = softwareRelease;
            ServerClient
            .CreateRequest("/Project/GSD/Module/AddInfo", addInfoJToken)
            .Success((object infoIdObject) =>
            {
                log.Debug("数据库模块成功添加GSD模块信息");
                // A result that is not a string leaves infoId null.
                infoId = infoIdObject as string;
            })
            .Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功添加GSD模块信息");
            })
            .Request();
            // Without an ID no references are added, and null is returned.
            if (string.IsNullOrEmpty(infoId))
            {
                log.Error("无法获取新添加的GSD模块信息的ID");
            }
            else
            {
                // Category references are optional and are skipped when the GSD reference is null
                // or empty. The two text references below are added whenever an ID came back, even
                // when their TextId is null.
                if (!string.IsNullOrEmpty(categoryReference))
                {
                    log.Debug("添加GSD主分类引用");
                    JToken categoryReferenceJToken = new JObject();
                    categoryReferenceJToken["ParentId"] = parentId;
                    // Each reference is keyed by ParentId plus this Category literal.
                    // TransportGSDModuleBServiceImpl.GetModule uses the same "Category" and
                    // "SubCategory" values to look the names back up.
                    categoryReferenceJToken["Category"] = "Category";
                    categoryReferenceJToken["FileId"] = fileId;
                    categoryReferenceJToken["GSDId"] = categoryReference;
                    CategoryReferenceService.AddReference(categoryReferenceJToken);
                }
                if (!string.IsNullOrEmpty(subCategory1Reference))
                {
                    log.Debug("添加GSD次分类引用");
                    JToken subCategoryReferenceJToken = new JObject();
                    subCategoryReferenceJToken["ParentId"] = parentId;
                    subCategoryReferenceJToken["Category"] = "SubCategory";
                    subCategoryReferenceJToken["FileId"] = fileId;
                    subCategoryReferenceJToken["GSDId"] = subCategory1Reference;
                    CategoryReferenceService.AddReference(subCategoryReferenceJToken);
                }
                log.Debug("添加GSD名称文本引用");
                JToken nameReferenceJToken = new JObject();
                nameReferenceJToken["ParentId"] = parentId;
                // "Name" and "Info" are the Category values that
                // TransportGSDModuleBServiceImpl.GetModule later uses to read these texts.
                nameReferenceJToken["Category"] = "Name";
                nameReferenceJToken["FileId"] = fileId;
                nameReferenceJToken["TextId"] = nameTextId;
                TextReferenceService.AddReference(nameReferenceJToken);
                log.Debug("添加GSD信息文本引用");
                JToken infoReferenceJToken = new JObject();
                infoReferenceJToken["ParentId"] = parentId;
                infoReferenceJToken["Category"] = "Info";
                infoReferenceJToken["FileId"] = fileId;
                infoReferenceJToken["TextId"] = infoTextId;
                TextReferenceService.AddReference(infoReferenceJToken);
            }
            log.Debug("添加完成");
            return infoId;
        }
    }
}
