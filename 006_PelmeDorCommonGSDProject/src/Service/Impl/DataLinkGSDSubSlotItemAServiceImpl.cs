/*
 * Stores GSD sub-slot items under a parent node through the event server. AddItemList numbers a
 * list of items by position and passes each item to AddItem. AddItem copies ParentId from the
 * shared parent token, and SubSlotNumber, TextId and OrderNumber from the item, into a fresh
 * request token. It sends one add request per item. Unlike the assign and value services, the Id
 * the request returns is not used and no text reference is created.
 */
using System;
using NLog;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD子插槽服务实现类A
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDSubSlotItemAService",
        Type = typeof(IDataLinkGSDSubSlotItemAService))]
    public class DataLinkGSDSubSlotItemAServiceImpl : IDataLinkGSDSubSlotItemAService
    {
        /// <summary>
        /// 全局日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// (公共部分)事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加GSD子插槽项列表
        /// (不对数据进行检查)
        /// </summary>
        /// <param name="addItemListParam">添加子插槽列表参数(本列表的父节点)</param>
        /// <param name="itemJArray">子插槽项列表(get转换)</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void AddItemList(JToken addItemListParam, JArray itemJArray)
        {
            log.Debug("添加GSD子插槽项列表...");

            // A null or empty array adds nothing.
            if (itemJArray != null && itemJArray.Count > 0)
            {
                int i = 0;
                foreach (JToken itemJToken in itemJArray)
                {
                    // Positions are zero-based and overwrite the caller's OrderNumber in place.
                    // Items [x, y] become OrderNumber 0 and 1 before AddItem reads them back.
                    itemJToken["OrderNumber"] = i;
                    i++;
                    // 给每一项添加子插槽项
                    AddItem(addItemListParam, itemJToken);
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加GSD子插槽项
        /// (不对数据进行检查)
        /// </summary>
        /// <param name="addItemParam">添加子插槽参数(本节点的父节点)</param>
        /// <param name="itemJToken">GSD子插槽项(get转换)</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void AddItem(JToken addItemParam, JToken itemJToken)
        {
            // SubSlotNumber is read and sent as a string, so a numeric JSON value goes out in its
            // string form.
            log.Debug("添加GSD子插槽项...");

            // 获取父节点Id
            string parentId = addItemParam.Value<string>("ParentId");
            // 从子插槽项中获取GSD编码物理插槽数量
            string gsdSlotNumber = itemJToken.Value<string>("SubSlotNumber");
            // 从子插槽项中获取文本Id
            string reference = itemJToken.Value<string>("TextId");
            // 从子插槽项中获取位置
            int orderNumber = itemJToken.Value<int>("OrderNumber");

            {
                log.Debug("调用数据库模块添加GSD子插槽项");
                // 子插槽服务参数
                JToken subSlotParam = new JObject();
                // 获取父节点Id
                subSlotParam["ParentId"] = parentId;
                // 添加GSD编码物理插槽数量
                subSlotParam["SubSlotNumber"] = gsdSlotNumber;
                // 添加文本Id
                subSlotParam["TextId"] = reference;
                // 添加位置
                subSlotParam["OrderNumber"] = orderNumber;
                // The success callback ignores the returned object and the error callback only
                // logs. The caller gets no sign of a failed add.
                ServerClient.CreateRequest("/Project/GSD/Sub/Slot/AddItem", subSlotParam)
                    .Success(idObject =>
                    {
                        log.Debug("数据库模块成功添加GSD子插槽项");
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加GSD子插槽项");
                    }).Request();
            }

            log.Debug("添加完成");
        }
    }
}
