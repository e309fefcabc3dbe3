/*
 * Deletes data items together with their dependent records. DeleteItemList fetches the items
 * stored under the given parent identifier from the database module and passes each one to
 * DeleteItem. DeleteItem first removes the item's bit data, but only for items flagged UseAsBits.
 * It then removes the text references and the data-length references tied to the item, and finally
 * the item record. The input delete service calls DeleteItemList with an input's identifier. Bus
 * failures are only logged.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDDataItemBService", Type = typeof(IDataLinkGSDDataItemBService))]
    public class DataLinkGSDDataItemBServiceImpl: IDataLinkGSDDataItemBService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDBitDataBService")]
        public IDataLinkGSDBitDataBService BitDataService;

        [AppResource("Project.DataLinkGSDDataLengthReferenceBService")]
        public IDataLinkGSDDataLengthReferenceBService DataLengthReferenceService;

        [AppResource("Project.DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        /// <summary>
        /// 删除GSD数据项列表。
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteItemList(string param)
        {

            log.Debug("删除GSD数据项列表...");

            // The do/while(false) block lets the early breaks skip to the final log line.
            do {
                //调用数据库服务
                log.Debug("调用数据库模块获取需要删除的GSD数据项列表");
                JArray itemJArray = null;
                ServerClient.CreateRequest("/Project/GSD/Data/GetItemList", param)
                .Success((itemListObject) => {
                    log.Debug("数据库模块成功获取需要删除的GSD数据项列表");
                    itemJArray = itemListObject as JArray;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取需要删除的GSD数据项列表");
                })
                .Request();
                // A failed request, or a reply that is not a JArray, yields null and ends the
                // method without deleting anything.
                if (itemJArray == null) {
                    break;
                }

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
        /// 删除GSD数据项。
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteItem(JToken param)
        {

            log.Debug("删除GSD数据项...");
            
            string itemId = param.Value<string>("Id");
            // The flag comes from the stored item returned by the list query. Only flagged items
            // have bit-data records looked up and deleted under their identifier.
            bool useAsBits = param.Value<bool>("UseAsBits");

            //如果是位数据，调用位数据服务
            if (useAsBits) {
                // The bit data are removed first, and each one clears its own text and length
                // references.
                BitDataService.DeleteItemList(itemId);
            }

            //调用文本参照服务
            TextReferenceService.DeleteReferenceByParentId(itemId);

            //调用数据长度参照服务
            DataLengthReferenceService.DeleteReferenceByDataId(itemId);

            //调用数据库服务
            log.Debug("调用数据库模块删除GSD数据项");
            // The item record is deleted last. A failure here is only logged, after its references
            // are already gone.
            ServerClient.CreateRequest("/Project/GSD/Data/DeleteItem", itemId)
            .Success((_) => {
                log.Debug("数据库模块成功删除GSD数据项");
            })
            .Error((ex) => {
                log.Error(ex, "数据库模块未能成功删除GSD数据项");
            })
            .Request();

            log.Debug("删除完成");

        }

    }
}
