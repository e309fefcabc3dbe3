/*
 * Fetches one parameter record data item from the server and passes it to the A item service,
 * returning that service's result. A failed request, or a result that is not a JSON token, gives
 * null, and the A service is then not called.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDParameterRecordDataItemBService", Type = typeof(ITransportGSDParameterRecordDataItemBService))]
    public class TransportGSDParameterRecordDataItemBServiceImpl : ITransportGSDParameterRecordDataItemBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Resolved by registered name; its GetItem receives the raw item token fetched here.
        /// </summary>
        [AppResource("Project.TransportGSDParameterRecordDataItemAService")]
        public ITransportGSDParameterRecordDataItemAService ItemService;

        public JToken GetItem(string param)
        {
            log.Debug("获取项目的GSD参数记录数据项...");
            // Null on each failure path; otherwise whatever ItemService.GetItem returns.
            JToken itemTransportJToken = null;

            #region 调用数据库模块获取项目的GSD参数记录数据项
            {
                log.Debug("调用数据库模块获取项目的GSD参数记录数据项");
                JToken itemJToken = null;
                ServerClient
                .CreateRequest("/Project/GSD/Parameter/Record/Data/GetItem", param)
                .Success(delegate (object itemObject)
                {
                    log.Debug("数据库模块成功获取项目的GSD参数记录数据项");
                    // The as cast turns a non-JToken result into null, which is handled below like
                    // a failed request.
                    itemJToken = itemObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD参数记录数据项");
                })
                .Request();
                // Logged as an error, and the hand-off to ItemService is skipped.
                if (itemJToken == null)
                {
                    log.Error("无法获取项目的GSD参数记录数据项");
                    goto _exitGetItem;
                }

                itemTransportJToken = ItemService.GetItem(itemJToken);
            _exitGetItem:;
            }
            #endregion

            log.Debug("获取完成");
            return itemTransportJToken;
        }
    }
}
