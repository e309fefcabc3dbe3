/*
 * Reserves memory for a channel hub in one storage area. It appends one parent group of size 2400
 * under the caller's block. Then, for each of two order numbers, it adds a hub pointer and appends
 * a child group of size 1200 under the parent, keyed by that pointer's id. AddPointer and AddGroup
 * are the per-step helpers, and only AddPointer reports its result back. Failures are logged and
 * skip only the work that depends on them.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using CSS = Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 通道集线器内存预分配服务，实现服务接口
    /// </summary>
    [AppService(Name = "LOCHubMemoryPredistributionService", Type = typeof(ILOCHubMemoryPredistributionService))]
    public class LOCHubMemoryPredistributionServiceImpl: ILOCHubMemoryPredistributionService
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        //事件服务端客户端
        [AppResource]
        public CSS.IEventServerClient ServerClient;

        /// <summary>
        /// 预分配
        /// </summary>
        /// <param name="param">预分配所需要的参数</param>
        public void Predistribution(JToken param)
        {
            log.Debug("预分配通道集线器的内存分组...");

            //录入参数
            string parentId = param.Value<string>("ParentId");
            // The caller's BlockId becomes the new group's ParentId and the caller's ParentId
            // becomes its DataId. The group thus hangs under an existing block and is tagged with
            // the caller's ParentId.
            string blockId = param.Value<string>("BlockId");
            string storageArea = param.Value<string>("StorageArea");

            #region 添加内存分组
            //添加通道集线器的内存分组
            {
                log.Debug("调用内存管理模块添加通道集线器分组的内存分组");

                //用于存储返回回来的数据
                string blockId1 = null;

                JToken blockJToken = new JObject();
                blockJToken["ParentId"] = blockId;
                blockJToken["DataId"] = parentId;
                blockJToken["StorageArea"] = storageArea;
                blockJToken["Category"] = "LOC";
                // The two child groups added below are 1200 each, so together they fill the 2400
                // exactly; MinSize is 8 at both levels.
                blockJToken["Size"] = 2400;
                blockJToken["MinSize"] = 8;
                blockJToken["Description"] = "通道集线器分组内存分组";

                ServerClient.CreateRequest("/TMMM/AppendGroup", blockJToken).Success((blockIdObject) =>
                {
                    log.Debug("内存管理模块成功添加通道集线器分组的内存分组");

                    blockId1 = blockIdObject as string;
                }).Error((ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功添加通道集线器分组的内存分组");
                }).Request();

                //如果添加失败
                if (string.IsNullOrEmpty(blockId1))
                {
                    // Without the parent group's id no child group can be placed, so the pointer
                    // loop is skipped entirely.
                    log.Error("无法添加通道集线器分组的内存分组");
                }
                else
                {
                    //添加通道集线器的内存分组指针
                    for(int i = 0; i < 2; i++)
                    {
                        // Order numbers 0 and 1 give exactly two pointers. Each iteration is
                        // independent, so if pointer 0 fails, pointer 1 and its group are still
                        // attempted.
                        log.Debug("添加通道集线器的内存分组指针");

                        JToken pointerJToken0 = new JObject();
                        pointerJToken0["ParentId"] = parentId;
                        pointerJToken0["StorageArea"] = storageArea;
                        pointerJToken0["OrderNumber"] = i;

                        string pointerId = AddPointer(pointerJToken0);

                        //如果添加失败
                        if (string.IsNullOrEmpty(pointerId))
                        {
                            log.Error("无法添加通道集线器的内存分组指针");
                        }
                        else
                        {
                            log.Debug("添加通道集线器的内存分组");

                            JToken groupJToken = new JObject();
                            // The child group is keyed by the pointer's id through DataId and
                            // nested under the parent group through ParentId.
                            groupJToken["ParentId"] = blockId1;
                            groupJToken["DataId"] = pointerId;
                            groupJToken["StorageArea"] = storageArea;

                            AddGroup(groupJToken);
                        }
                    }
                }
            }
            #endregion

            log.Debug("预分配完成");
        }

        /// <summary>
        /// 添加分组的指针
        /// </summary>
        /// <param name="param">添加时所需要的参数</param>
        /// <returns>分组指针的ID</returns>
        public string AddPointer(JToken param)
        {
            // Returns the new pointer's id, or null when the request fails or the reply is not a
            // string. Predistribution uses this to decide whether to add the matching group.
            log.Debug("添加通道集线器的内存分组指针...");

            //录入参数
            string parentId = param.Value<string>("ParentId");
            string storageArea = param.Value<string>("StorageArea");
            int orderNumber = param.Value<int>("OrderNumber");

            log.Debug("调用内存管理模块添加通道集线器的内存分组指针");

            //用于存储返回回来的数据
            string pointerId = null;

            JToken pointerJToken = new JObject();
            pointerJToken["ParentId"] = parentId;
            pointerJToken["StorageArea"] = storageArea;
            // The pointer type is fixed to LOCHub. OrderNumber passes through unchanged from the
            // caller and is 0 or 1 in Predistribution.
            pointerJToken["PointerType"] = "LOCHub";
            pointerJToken["OrderNumber"] = orderNumber;
            pointerJToken["Description"] = "通道集线器内存分组指针";

            ServerClient.CreateRequest("/TMMM/AddPointer", pointerJToken).Success((pointerIdObject) =>
            {
                log.Debug("内存管理模块成功添加通道集线器的内存分组指针");

                pointerId = pointerIdObject as string;
            }).Error((ex) =>
            {
                log.Error(ex, "内存管理模块未能成功添加通道集线器的内存分组指针");
            }).Request();

            log.Debug("添加完成");

            return pointerId;
        }

        /// <summary>
        /// 添加分组
        /// </summary>
        /// <param name="param">添加时所需要的参数</param>
        public void AddGroup(JToken param)
        {
            // Nothing is returned, so a failed append is visible only in the log and
            // Predistribution cannot react to it.
            log.Debug("添加通道集线器的内存分组...");

            //录入参数
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("DataId");
            string storageArea = param.Value<string>("StorageArea");

            log.Debug("调用内存管理模块添加通道集线器的内存分组");

            JToken groupJToken = new JObject();
            groupJToken["DataId"] = dataId;
            groupJToken["ParentId"] = parentId;
            groupJToken["StorageArea"] = storageArea;
            // Category LOCHub and size 1200 are fixed here, unlike the parent group's LOC and
            // 2400; the caller supplies only the ids and the storage area.
            groupJToken["Category"] = "LOCHub";
            groupJToken["Size"] = 1200;
            groupJToken["MinSize"] = 8;
            groupJToken["Description"] = "通道集线器内存分组";

            ServerClient.CreateRequest("/TMMM/AppendGroup", groupJToken).Success((o) =>
            {
                log.Debug("内存管理模块成功添加通道集线器的内存分组");
            }).Error((ex) =>
            {
                log.Error(ex, "内存管理模块未能成功添加通道集线器的内存分组");
            }).Request();

            log.Debug("添加完成");
        }
    }
}
