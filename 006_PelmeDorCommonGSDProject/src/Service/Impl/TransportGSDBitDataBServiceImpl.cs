/*
 * Loads a project's GSD bit data list. GetItemList fetches raw items for param from
 * /Project/GSD/Bit/Data/GetItemList, then passes each item to the injected ItemService.GetItem to
 * build the entry returned to the caller. Items for which GetItem returns null are dropped. The
 * method returns null rather than an empty array when nothing survives, so callers must check for
 * null and not for Count == 0.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD位数据业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDBitDataBService",
        Type = typeof(ITransportGSDBitDataBService))]
    public class TransportGSDBitDataBServiceImpl : ITransportGSDBitDataBService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 项目的GSD位数据基础业务接口
        /// </summary>
        [AppResource("Project.TransportGSDBitDataAService")]
        public ITransportGSDBitDataAService ItemService;

        public JArray GetItemList(string param) {
            log.Debug("获取项目的GSD位数据列表...");
            JArray outputJArray = null;
            JArray itemJArray = null;
            log.Debug("调用数据模块获取项目的GSD位数据列表");
            ServerClient
                .CreateRequest("/Project/GSD/Bit/Data/GetItemList", param)
                .Success(delegate (object itemListObject) {
                    log.Debug("数据模块成功获取项目的GSD位数据列表");
                    itemJArray = itemListObject as JArray;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据模块未能成功获取项目的GSD位数据列表");
                })
                .Request();
            // A null or empty fetch result leaves outputJArray null.
            if (itemJArray != null && itemJArray.Count > 0) {
                outputJArray = new JArray();
                foreach (JToken itemJToken in itemJArray) {
                    JToken outputJToken = ItemService.GetItem(itemJToken);
                    // For example, if the second of three raw items yields null, the output holds
                    // two entries in their original order.
                    if (outputJToken != null) {
                        outputJArray.Add(outputJToken);
                    }
                }
            }
            log.Debug("获取完成");
            // An output array that ends up empty is also returned as null.
            if (outputJArray != null && outputJArray.Count > 0) {
                return outputJArray;
            } else {
                return null;
            }
        }
    }
}
