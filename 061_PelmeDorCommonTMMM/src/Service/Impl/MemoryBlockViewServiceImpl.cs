/*
 * Reads rows of the memory-block view through MemoryBlockViewDbContext and returns them as JSON,
 * with the same query shapes as the table-backed block service. Each method builds a WHERE text,
 * or uses the primary key, and converts MemoryBlockViewEntity results with FromObject. Single rows
 * become a JObject or null. Lists become a JArray, or null when empty. Quoted values go through
 * EscapeSql first.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;

namespace PelmeDor.Common.TMMM.Service.Impl {
    /// <summary>
    /// 内存块视图服务实现
    /// </summary>
    [AppService(Name = "MemoryBlockViewService", Type = typeof(IMemoryBlockViewService))]
    public class MemoryBlockViewServiceImpl : IMemoryBlockViewService {
        /// <summary>
        /// 内存块视图的数据库上下文
        /// </summary>
        [AppResource("MemoryBlockViewDbContext")]
        public MemoryBlockViewDbContext BlockDbContext = null;

        /// <summary>
        /// 根据父ID获取内存块列表
        /// </summary>
        /// <param name="param">目标内存块的ID</param>
        /// <returns>内存块列表</returns>
        public JArray GetBlockListByParentId(string param) {
            JArray blockListJArray = null;
            // param "p1" yields the text: parent_id = 'p1' ORDER BY start_index, size. The list is
            // sorted by start index first and by size second.
            StringBuilder wSB = new StringBuilder("parent_id = '");
            wSB.Append(EscapeSql(param));
            wSB.Append("' ORDER BY start_index, size");
            List<MemoryBlockViewEntity> blockList = BlockDbContext.SelectByWhere(wSB.ToString());
            if (null != blockList && blockList.Count > 0) {
                blockListJArray = JArray.FromObject(blockList);
            }

            // An empty or missing result is turned into null rather than an empty JArray.
            if (null != blockListJArray && blockListJArray.Count > 0) {
                return blockListJArray;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 根据数据ID获取内存块列表
        /// </summary>
        /// <param name="param">目标内存块的数据ID</param>
        /// <returns>内存块列表</returns>
        public JArray GetBlockListByDataId(string param) {
            JArray blockListJArray = null;
            // Unlike the parent-ID list, this text has no ORDER BY, so the rows are not sorted.
            StringBuilder wSB = new StringBuilder("data_id = '");
            wSB.Append(EscapeSql(param));
            wSB.Append("'");
            List<MemoryBlockViewEntity> blockList = BlockDbContext.SelectByWhere(wSB.ToString());
            if (null != blockList && blockList.Count > 0) {
                blockListJArray = JArray.FromObject(blockList);
            }

            if (null != blockListJArray && blockListJArray.Count > 0) {
                return blockListJArray;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 根据ID获取内存块
        /// </summary>
        /// <param name="param">目标内存块的ID</param>
        /// <returns>内存块</returns>
        public JToken GetBlockById(string param) {
            JToken blockJToken = null;
            // The key is passed as is, without EscapeSql. No row means a null result.
            MemoryBlockViewEntity block = BlockDbContext.SelectByPrimaryKey(param);
            if (null != block) {
                blockJToken = JObject.FromObject(block);
            }

            return blockJToken;
        }

        /// <summary>
        /// 根据数据ID获取内存块
        /// </summary>
        /// <param name="param">目标内存块的数据ID</param>
        /// <returns>内存块</returns>
        public JToken GetBlockByDataId(string param) {
            JToken blockJToken = null;
            // Returns only one row even when the data ID matches several; which one depends on
            // SelectOneByWhere.
            MemoryBlockViewEntity block = BlockDbContext.SelectOneByWhere("data_id = '" + EscapeSql(param) + "'");
            if (null != block) {
                blockJToken = JObject.FromObject(block);
            }

            return blockJToken;
        }

        /// <summary>
        /// 根据键获取内存块
        /// </summary>
        /// <param name="param">目标内存块的键</param>
        /// <returns>内存块</returns>
        public JToken GetBlockByKey(JToken param) {
            JToken blockJToken = null;
            // A missing key reads as null, and that null ends up as empty quotes in the text.
            string dataId = param.Value<string>("DataId");
            string blockType = param.Value<string>("BlockType");
            string storageArea = param.Value<string>("StorageArea");
            string category = param.Value<string>("Category");

            // DataId "d1" and BlockType "Group" produce: data_id = 'd1' AND block_type = 'Group'.
            // Optional clauses are added after that.
            StringBuilder wSB = new StringBuilder("data_id = '");
            wSB.Append(EscapeSql(dataId));
            wSB.Append("' AND block_type = '");
            wSB.Append(EscapeSql(blockType));
            wSB.Append("'");
            // An empty StorageArea or Category adds no clause, so it widens the match instead of
            // requiring an empty column.
            if (!string.IsNullOrEmpty(storageArea)) {
                wSB.Append(" AND storage_area = '");
                wSB.Append(EscapeSql(storageArea));
                wSB.Append("'");
            }
            if (!string.IsNullOrEmpty(category)) {
                wSB.Append(" AND category = '");
                wSB.Append(EscapeSql(category));
                wSB.Append("'");
            }
            MemoryBlockViewEntity block = BlockDbContext.SelectOneByWhere(wSB.ToString());
            if (null != block) {
                blockJToken = JObject.FromObject(block);
            }

            return blockJToken;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始字符串</param>
        /// <returns>转义后的字符串</returns>
        private static string EscapeSql(string value) {
            // Replaces ' with '', for example it's becomes it''s. A null value stays null.
            return null == value ? null : value.Replace("'", "''");
        }
    }
}
