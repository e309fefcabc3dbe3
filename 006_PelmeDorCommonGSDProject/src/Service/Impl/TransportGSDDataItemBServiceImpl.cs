/*
 * Loads the project GSD data items for the given parameter from the data route. It expands each
 * item through the item service's GetItem and returns the expanded items in the order received.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDDataItemBService", Type = typeof(ITransportGSDDataItemBService))]
    public class TransportGSDDataItemBServiceImpl : ITransportGSDDataItemBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.TransportGSDDataItemAService")]
        public ITransportGSDDataItemAService ItemService;

        public JArray GetItemList(string param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("获取项目的GSD数据项列表...");
            JArray itemListJArray = null;
            logger.Debug("调用数据模块获取项目的GSD数据项列表");
            JArray itemJArray = null;
            ServerClient.CreateRequest("/Project/GSD/Data/GetItemList", param)
                .Success(itemListObject =>
                {
                    logger.Debug("数据模块成功获取项目的GSD数据项列表");
                    itemJArray = itemListObject as JArray;
                })
                .Error(ex =>
                {
                    logger.Error(ex, "数据模块未能成功获取项目的GSD数据项列表");
                })
                .Request();
            if (itemJArray != null && itemJArray.Count >= 1)
            {
                itemListJArray = new JArray();
                foreach (var itemJToken in itemJArray)
                {
                    JToken itemDataJToken = this.ItemService.GetItem(itemJToken);
                    // Entries that the item service returns as null are dropped. For three fetched
                    // items where one yields null, the result holds two.
                    if (itemDataJToken != null)
                    {
                        itemListJArray.Add(itemDataJToken);
                    }
                }
            }
            logger.Debug("获取完成");
            // An empty result is returned as null rather than as an empty array. Callers therefore
            // see the same null for a failed request, an empty list, and a list whose every item
            // was dropped.
            return itemListJArray != null && itemListJArray.Count > 0 ? itemListJArray : null;
        }
    }
}
