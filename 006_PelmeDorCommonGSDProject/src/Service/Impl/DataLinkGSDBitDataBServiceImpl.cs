/*
 * Removes bit-data records and what hangs off them. DeleteItemList asks the database module for
 * the records stored under the given parent identifier and passes each one to DeleteItem. The
 * data-item delete calls it with a data item's identifier. DeleteItem removes the text references
 * that use the record as parent and the data-length references that use it as data, and then
 * deletes the record itself. Every bus error callback only logs, and neither method returns a
 * status.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDBitDataBService", Type = typeof(IDataLinkGSDBitDataBService))]
    public class DataLinkGSDBitDataBServiceImpl: IDataLinkGSDBitDataBService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDDataLengthReferenceBService")]
        public IDataLinkGSDDataLengthReferenceBService DataLengthReferenceService;

        [AppResource("Project.DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        /// <summary>
        /// 删除项目的GSD位数据列表。
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteItemList(string param)
        {

            log.Debug("删除项目的GSD位数据列表...");

            // The do/while(false) block lets each early break jump straight to the final log line
            // when there is nothing to delete.
            do {
                //调用数据库服务
                log.Debug("调用数据库模块获取需要删除的项目的GSD位数据列表");
                JArray itemJArray = null;
                ServerClient.CreateRequest("/Project/GSD/Bit/Data/GetItemList", param)
                .Success((itemListObject) => {
                    log.Debug("数据库模块成功获取需要删除的项目的GSD位数据列表");
                    itemJArray = itemListObject as JArray;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD位数据列表");
                })
                .Request();
                // A failed request, or a reply that is not a JArray, leaves itemJArray null
                // because the as-cast yields null. Either way the method ends without deleting
                // anything.
                if (itemJArray == null) {
                    break;
                }

                // An empty list is also a normal outcome, for example a data item that has no bit
                // data.
                if (itemJArray.Count < 1) {
                    break;
                }

                foreach (JToken itemJToken in itemJArray) {
                    DeleteItem(itemJToken);
                }
            } while(false);

            log.Debug("删除完成");

        }

        /// <summary>
        /// 删除项目的GSD位数据。
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteItem(JToken param)
        {

            log.Debug("删除项目的GSD位数据...");
            
            // The Id of each list entry keys all three deletions below.
            string itemId = param.Value<string>("Id");

            //调用文本参照服务
            TextReferenceService.DeleteReferenceByParentId(itemId);

            //调用数据长度参照服务
            DataLengthReferenceService.DeleteReferenceByDataId(itemId);

            //调用数据库服务
            log.Debug("调用数据库模块删除项目的GSD位数据");
            // The record is deleted after both reference deletions. If this request fails, the
            // error is only logged, and the references are already gone.
            ServerClient.CreateRequest("/Project/GSD/Bit/Data/DeleteItem", itemId)
            .Success((_) => {
                log.Debug("数据库模块删除删除项目的GSD位数据");
            })
            .Error((ex) => {
                log.Error(ex, "数据库模块未能成功删除项目的GSD位数据");
            })
            .Request();

            log.Debug("删除完成");

        }

    }
}
