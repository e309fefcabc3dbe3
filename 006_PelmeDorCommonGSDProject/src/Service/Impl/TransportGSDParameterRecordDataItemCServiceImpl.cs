/*
 * Fetches the parameter record data items under a parent code through the event server client. It
 * completes each item with item service A's GetItem and returns the completed list. It returns
 * null when the fetch fails, returns nothing, or keeps no items.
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
    /// 项目的GSD参数记录数据项传递相关服务。
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDParameterRecordDataItemCService",
        Type = typeof(ITransportGSDParameterRecordDataItemCService)
    )]
    public class TransportGSDParameterRecordDataItemCServiceImpl : ITransportGSDParameterRecordDataItemCService
    {
        #region 日志组件
        /// <summary>
        /// 类型的静态日志记录器。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 应用资源
        /// <summary>
        /// 事件服务端客户端。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 项目的GSD参数记录数据项传递相关服务。
        /// </summary>
        [AppResource("Project.TransportGSDParameterRecordDataItemAService")]
        public ITransportGSDParameterRecordDataItemAService ItemService;
        #endregion

        #region 功能方法
        /// <summary>
        /// 获取参数记录数据项列表。
        /// </summary>
        /// <param name="param">数据项的父码。</param>
        /// <returns>
        /// 获取到的数据项列表或为空表示无法获取。
        /// </returns>
        public JArray GetItemList(string param)
        {
            log.Debug("获取项目的GSD参数记录数据项列表...");
            JArray itemList = null;
            log.Debug("调用数据库模块获取项目的GSD参数记录数据项列表");
            // This stays null if the request fails or the result is not a JArray.
            JArray itemJArray = null;
            this.ServerClient
                .CreateRequest("/Project/GSD/Parameter/Record/Data/GetItemList", param)
                .Success((itemListObject) =>
                {
                    log.Debug("数据库模块成功获取项目的GSD参数记录数据项列表");
                    itemJArray = itemListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD参数记录数据项列表");
                })
                .Request();
            if (itemJArray != null && itemJArray.Count > 0)
            {
                // The result list is only created when the fetch returned at least one entry.
                itemList = new JArray();
                foreach (JToken itemJToken in itemJArray)
                {
                    JToken item = this.ItemService.GetItem(itemJToken);
                    // A null result from GetItem is dropped, so the returned list can be shorter
                    // than the fetched one.
                    if (item != null)
                    {
                        itemList.Add(item);
                    }
                }
            }
            log.Debug("获取完成");
            // An empty result collapses to null, so callers only see null or a non-empty list. For
            // example, if three items are fetched and GetItem returns null for each, itemList is
            // empty and null is returned.
            if (itemList != null && itemList.Count > 0)
            {
                return itemList;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
