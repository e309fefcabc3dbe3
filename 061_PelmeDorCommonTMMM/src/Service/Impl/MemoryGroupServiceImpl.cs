/*
 * Reads memory groups, meaning blocks whose BlockType is Group, through the database module's
 * block routes. Key lookups add BlockType to the query, list lookups filter the returned blocks,
 * and every call goes through Request, which yields null on failure.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 内存组服务实现：内存组是类型为Group的内存块
    /// </summary>
    [AppService(Name = "MemoryGroupService", Type = typeof(IMemoryGroupService))]
    public class MemoryGroupServiceImpl : IMemoryGroupService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 根据数据ID获取内存组
        /// </summary>
        /// <param name="param">内存组的数据ID</param>
        /// <returns>内存组，没有时为null</returns>
        public JToken GetGroupByDataId(string param)
        {
            // Only DataId goes into the key; GetGroupByKey then adds BlockType.
            JToken key = new JObject();
            key["DataId"] = param;
            return GetGroupByKey(key);
        }

        /// <summary>
        /// 根据键获取内存组
        /// </summary>
        /// <param name="param">{ DataId, StorageArea, Category }</param>
        /// <returns>内存组，没有时为null</returns>
        public JToken GetGroupByKey(JToken param)
        {
            // The key is cloned first, so adding BlockType never changes the caller's token.
            JToken key = param.DeepClone();
            key["BlockType"] = MemoryBlockTypeEnum.Group;
            // The result is null when the request fails or when the result is not a JToken.
            return Request("/Memory/GetBlockByKey", key) as JToken;
        }

        /// <summary>
        /// 根据父ID获取内存组列表
        /// </summary>
        /// <param name="param">父内存块的ID</param>
        /// <returns>内存组列表，没有时为null</returns>
        public JArray GetGroupListByParentId(string param)
        {
            // The route returns blocks of every type under the parent, and Groups keeps only those
            // of type Group.
            return Groups(Request("/Memory/GetBlockListByParentId", param) as JArray);
        }

        /// <summary>
        /// 根据数据ID获取内存组列表
        /// </summary>
        /// <param name="param">内存组的数据ID</param>
        /// <returns>内存组列表，没有时为null</returns>
        public JArray GetGroupListByDataId(string param)
        {
            return Groups(Request("/Memory/GetBlockListByDataId", param) as JArray);
        }

        /// <summary>
        /// 只保留内存组
        /// </summary>
        private static JArray Groups(JArray blocks)
        {
            JArray groups = new JArray();
            if (blocks != null)
            {
                foreach (JToken block in blocks)
                {
                    // Blocks whose BlockType is missing or different are dropped; matching tokens
                    // are added as they are, without cloning.
                    if (block.Value<string>("BlockType") == MemoryBlockTypeEnum.Group)
                    {
                        groups.Add(block);
                    }
                }
            }
            // An empty result becomes null rather than an empty array, so callers must check for
            // null.
            return groups.Count > 0 ? groups : null;
        }

        /// <summary>
        /// 调用数据库模块
        /// </summary>
        private object Request(string url, object param)
        {
            // result stays null when the request fails; the error is logged with the URL.
            object result = null;
            ServerClient.CreateRequest(url, param)
                .Success(resultObject =>
                {
                    result = resultObject;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功处理[{0}]", url);
                })
                .Request();
            return result;
        }
    }
}
