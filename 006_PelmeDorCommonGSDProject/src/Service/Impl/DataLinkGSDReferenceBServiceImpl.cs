/*
 * Deletes parameter references under a parent together with their value and text links.
 * DeleteReferenceList asks the server for the references matching its parameter and passes each
 * element to DeleteReference. DeleteReference removes the value and text links keyed by the
 * reference's Id, then asks the server to delete the reference itself. Server errors are only
 * logged, never thrown or returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDReferenceBService", Type = typeof(IDataLinkGSDReferenceBService))]
    public class DataLinkGSDReferenceBServiceImpl : IDataLinkGSDReferenceBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Resolved by registered name; its DeleteReferenceByParentId receives each reference Id.
        /// </summary>
        [AppResource("Project.DataLinkGSDValueReferenceBService")]
        public IDataLinkGSDValueReferenceBService ValueReferenceService;
        [AppResource("Project.DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        /// <summary>
        /// param is sent unchanged as the lookup body;
        /// DataLinkGSDParameterRecordDataItemBServiceImpl passes an item Id here.
        /// </summary>
        public void DeleteReferenceList(string param)
        {
            log.Debug("删除项目的GSD参数列表...");

            #region 调用数据库模块获取需要删除的项目的GSD参数列表
            {
                log.Debug("调用数据库模块获取需要删除的项目的GSD参数列表");
                JArray referenceJArray = null;
                ServerClient
                .CreateRequest("/Project/GSD/GetReferenceList", param)
                .Success(delegate (object referenceListObject)
                {
                    log.Debug("数据库模块成功获取需要删除的项目的GSD参数列表");
                    referenceJArray = referenceListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD参数列表");
                })
                .Request();

                // A failed lookup and an empty list both end here without deleting anything.
                if (referenceJArray == null) goto _exitDeleteReferenceList;
                if (referenceJArray.Count < 1) goto _exitDeleteReferenceList;
                foreach (JToken referenceJToken in referenceJArray)
                {
                    DeleteReference(referenceJToken);
                }
            }
            #endregion

        _exitDeleteReferenceList:;
            log.Debug("删除完成");
        }
        public void DeleteReference(JToken param)
        {
            log.Debug("删除项目的GSD参数...");
            // Only Id is read from the element; the value and text links that name it as parent
            // are removed before the reference record.
            string referenceId = param.Value<string>("Id");

            #region 删除项目的GSD参数的数值引用
            ValueReferenceService.DeleteReferenceByParentId(referenceId);
            #endregion
            #region 删除项目的GSD参数的文本引用
            TextReferenceService.DeleteReferenceByParentId(referenceId);
            #endregion
            #region 调用数据库模块删除项目的GSD参数
            {
                log.Debug("调用数据库模块删除项目的GSD参数");
                ServerClient
                .CreateRequest("/Project/GSD/DeleteReference", referenceId)
                .Success(delegate (object _)
                {
                    log.Debug("数据库模块成功删除项目的GSD参数");
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD参数");
                })
                .Request();
            }
            #endregion

            log.Debug("删除完成");
        }
    }
}
