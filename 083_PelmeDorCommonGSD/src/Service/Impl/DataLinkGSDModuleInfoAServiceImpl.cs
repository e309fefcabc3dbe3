/*
 * Stores one GSD module record and then links it to its category and text entries. AddInfo copies
 * the module fields from infoJToken, plus ParentId from the parameters, into a
 * "/GSD/Module/AddInfo" request and takes the returned id. Only when an id comes back does it
 * create reference rows: category and subcategory through the category reference service, and name
 * and info texts through the text reference service. Each row carries the same ParentId and
 * FileId. The new id, or null when none came back, is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD模块信息数据链接A服务实现类
    /// </summary>
    [AppService(
            Name = "DataLinkGSDModuleInfoAService",
            Type = typeof(IDataLinkGSDModuleInfoAService)
        )]
    public class DataLinkGSDModuleInfoAServiceImpl : IDataLinkGSDModuleInfoAService
    {
        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        /// <summary>
        /// The class never assigns this field; it is marked with AppResource and must be in place
        /// before AddInfo runs.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Receives the main and sub category links, which are added only after the module row has
        /// an id.
        /// </summary>
        [AppResource("DataLinkGSDCategoryReferenceAService")]
        public IDataLinkGSDCategoryReferenceAService CategoryReferenceService;

        [AppResource("DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;

        #endregion

        #region IDataLinkGSDModuleInfoAService 成员

        /// <summary>
        /// 添加GSD模块信息
        /// </summary>
        /// <param name="addInfoParam">添加信息的相关参数</param>
        /// <param name="infoJToken">模块信息（Json格式）</param>
        /// <returns>GSD模块信息标识</returns>
        public string AddInfo(JToken addInfoParam, JToken infoJToken)
        {
            log.Debug("添加GSD模块信息...");

            // Stays null unless the Success callback runs and the reply is a string. Any other
            // reply type also leaves it null through the as cast.
            string infoId = null;

            /** 获取添加信息的相关参数 **/
            string parentId = addInfoParam.Value<string>("ParentId");
            // FileId is not sent with the module record itself; it only tags each reference row.
            string fileId = addInfoParam.Value<string>("FileId");

            /** 获取GSD模块信息 **/
            string categoryReference = infoJToken.Value<string>("CategoryReference");
            string subCategory1Reference = infoJToken.Value<string>("SubCategory1Reference");
            string nameTextId = infoJToken.Value<string>("NameTextId");
            string infoTextId = infoJToken.Value<string>("InfoTextId");
            string mainFamily = infoJToken.Value<string>("MainFamily");
            string productFamily = infoJToken.Value<string>("ProductFamily");
            string vendorName = infoJToken.Value<string>("VendorName");
            string orderNumber = infoJToken.Value<string>("OrderNumber");
            string hardwareRelease = infoJToken.Value<string>("HardwareRelease");
            string softwareRelease = infoJToken.Value<string>("SoftwareRelease");

            log.Debug("调用数据库模块添加GSD模块信息");
            var infoParam = new JObject();
            infoParam["CategoryReference"] = categoryReference;
            infoParam["SubCategory1Reference"] = subCategory1Reference;
            infoParam["ParentId"] = parentId;
            infoParam["NameTextId"] = nameTextId;
            infoParam["InfoTextId"] = infoTextId;
            infoParam["MainFamily"] = mainFamily;
            infoParam["ProductFamily"] = productFamily;
            infoParam["VendorName"] = vendorName;
            infoParam["OrderNumber"] = orderNumber;
            infoParam["HardwareRelease"] = hardwareRelease;
            infoParam["SoftwareRelease"] = softwareRelease;

            // infoId is read right after Request returns, so the check below sees an id only if
            // the Success callback has already run by then.
            ServerClient.CreateRequest("/GSD/Module/AddInfo", infoParam)
                    .Success(infoIdObject =>
                    {
                        log.Debug("数据库模块成功添加GSD模块信息");
                        infoId = infoIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加GSD模块信息");
                    })
                    .Request();
            // An empty or missing id skips every reference insert, so no links are written for a
            // module that may not have been stored, and null is returned.
            if (string.IsNullOrEmpty(infoId))
            {
                log.Error("无法获取新添加的GSD模块信息的ID");
            }
            else
            {
                // Category links are optional: a null or empty reference writes no row. "Category"
                // marks the main link and "SubCategory" the secondary one, both keyed by the GSD
                // id string under "GSDId".
                if (!string.IsNullOrEmpty(categoryReference))
                {
                    log.Debug("添加GSD主分类引用");
                    var referenceParam = new JObject();
                    referenceParam["ParentId"] = parentId;
                    referenceParam["Category"] = "Category";
                    referenceParam["FileId"] = fileId;
                    referenceParam["GSDId"] = categoryReference;
                    CategoryReferenceService.AddReference(referenceParam);
                }

                if (!string.IsNullOrEmpty(subCategory1Reference))
                {
                    log.Debug("添加GSD次分类引用");
                    var referenceParam = new JObject();
                    referenceParam["ParentId"] = parentId;
                    referenceParam["Category"] = "SubCategory";
                    referenceParam["FileId"] = fileId;
                    referenceParam["GSDId"] = subCategory1Reference;
                    CategoryReferenceService.AddReference(referenceParam);
                }

                // The name text reference is added even when NameTextId is null or empty. The
                // other three links are skipped in that case.
                log.Debug("添加GSD名称文本引用");
                var nameReferenceParam = new JObject();
                nameReferenceParam["ParentId"] = parentId;
                nameReferenceParam["Category"] = "Name";
                nameReferenceParam["FileId"] = fileId;
                nameReferenceParam["TextId"] = nameTextId;
                TextReferenceService.AddReference(nameReferenceParam);

                if (!string.IsNullOrEmpty(infoTextId))
                {
                    log.Debug("添加GSD信息文本引用");
                    var infoReferenceParam = new JObject();
                    infoReferenceParam["ParentId"] = parentId;
                    infoReferenceParam["Category"] = "Info";
                    infoReferenceParam["FileId"] = fileId;
                    infoReferenceParam["TextId"] = infoTextId;
                    TextReferenceService.AddReference(infoReferenceParam);
                }
            }

            log.Debug("添加完成");
            return infoId;
        }

        #endregion
    }
}
