/*
 * Deletes parameter record data items together with everything linked to them. DeleteItemList asks
 * the server for the items matching its parameter and passes each returned element to DeleteItem.
 * DeleteItem takes the element's Id and first removes the item's parameter references, menus and
 * name text reference through the injected services. Only then does it ask the server to delete
 * the item record itself. Server errors in this class are only logged, never thrown or returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDParameterRecordDataItemBService", Type = typeof(IDataLinkGSDParameterRecordDataItemBService))]
    public class DataLinkGSDParameterRecordDataItemBServiceImpl : IDataLinkGSDParameterRecordDataItemBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Named to match DataLinkGSDReferenceBServiceImpl, whose DeleteReferenceList is called
        /// with each item's Id.
        /// </summary>
        [AppResource("Project.DataLinkGSDReferenceBService")]
        public IDataLinkGSDReferenceBService ReferenceService;
        [AppResource("Project.DataLinkGSDMenuBService")]
        public IDataLinkGSDMenuBService MenuService;
        [AppResource("Project.DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        /// <summary>
        /// param is sent unchanged as the request body of the item list lookup.
        /// </summary>
        public void DeleteItemList(string param)
        {
            log.Debug("删除项目的GSD参数记录数据项列表...");

            #region 调用数据库模块获取需要删除的项目的GSD参数记录数据项列表
            {
                log.Debug("调用数据库模块获取需要删除的项目的GSD参数记录数据项列表");
                JArray itemJArray = null;
                ServerClient
                .CreateRequest("/Project/GSD/Parameter/Record/Data/GetItemList", param)
                .Success(delegate (object itemListObject)
                {
                    log.Debug("数据库模块成功获取需要删除的项目的GSD参数记录数据项列表");
                    itemJArray = itemListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD参数记录数据项列表");
                })
                .Request();

                // A failed lookup leaves itemJArray null, and an empty result has nothing to
                // delete; both skip to the closing log.
                if (itemJArray == null) goto _exitDeleteItemList;
                if (itemJArray.Count < 1) goto _exitDeleteItemList;
                foreach (JToken itemJToken in itemJArray)
                {
                    DeleteItem(itemJToken);
                }
            }
            #endregion

        _exitDeleteItemList:;
            log.Debug("删除完成");
        }
        public void DeleteItem(JToken param)
        {
            log.Debug("删除项目的GSD参数记录数据项...");
            // Id is the only field read; the three child deletions below use it as their parent
            // key and run before the item record is removed.
            string itemId = param.Value<string>("Id");
            ReferenceService.DeleteReferenceList(itemId);
            MenuService.DeleteMenuList(itemId);
            TextReferenceService.DeleteReferenceByParentId(itemId);

            #region 调用数据库模块删除项目的GSD参数记录数据项
            {
                log.Debug("调用数据库模块删除项目的GSD参数记录数据项");
                // This request is sent whether or not the child deletions above succeeded, since
                // none of them returns a result here.
                ServerClient
                .CreateRequest("/Project/GSD/Parameter/Record/Data/DeleteItem", itemId)
                .Success(delegate (object _)
                {
                    log.Debug("数据库模块成功删除项目的GSD参数记录数据项");
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD参数记录数据项");
                })
                .Request();
            }
            #endregion

            log.Debug("删除完成");
        }
    }
}
