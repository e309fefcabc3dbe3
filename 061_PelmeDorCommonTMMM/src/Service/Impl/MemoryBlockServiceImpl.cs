/*
 * Reads memory-block rows through MemoryBlockDbContext and turns them into JSON. Each lookup
 * either calls SelectByPrimaryKey or builds a WHERE text that SelectByWhere or SelectOneByWhere
 * runs. Every string value is passed through EscapeSql before it is placed inside single quotes.
 * Single-row lookups return a JObject or null. List lookups return a JArray, or null when nothing
 * matches.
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
    /// 内存块服务实现
    /// </summary>
    [AppService(Name = "MemoryBlockService", Type = typeof(IMemoryBlockService))]
    public class MemoryBlockServiceImpl : IMemoryBlockService {
        /// <summary>
        /// 内存块的数据库上下文
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext = null;

        /// <summary>
        /// 根据父ID获取内存块列表
        /// </summary>
        /// <param name="param">目标内存块的ID</param>
        /// <returns>内存块列表</returns>
        public JArray GetBlockListByParentId(string param) {
            JArray blockListJArray = null;
            // For param "p1" the text becomes: parent_id = 'p1' ORDER BY start_index, size. Rows
            // come back ordered by start index, and by size where the start index is the same.
            StringBuilder wSB = new StringBuilder("parent_id = '");
            wSB.Append(EscapeSql(param));
            wSB.Append("' ORDER BY start_index, size");
            List<MemoryBlockEntity> blockList = BlockDbContext.SelectByWhere(wSB.ToString());
            // A null or empty list leaves blockListJArray null.
            if (null != blockList && blockList.Count > 0) {
                blockListJArray = JArray.FromObject(blockList);
            }

            // No match gives null, not an empty array, so callers must check for null before
            // iterating.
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
            StringBuilder wSB = new StringBuilder("data_id = '");
            wSB.Append(EscapeSql(param));
            wSB.Append("'");
            // No ORDER BY is added here, so the row order is whatever the database returns.
            List<MemoryBlockEntity> blockList = BlockDbContext.SelectByWhere(wSB.ToString());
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
            // Looks the row up by primary key with no quoting. A missing row gives null.
            MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(param);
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
            // If several rows share the data ID, only the one SelectOneByWhere picks is returned.
            MemoryBlockEntity block = BlockDbContext.SelectOneByWhere("data_id = '" + EscapeSql(param) + "'");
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
            // Value<string> gives null for a missing key. EscapeSql passes the null through, and
            // StringBuilder.Append(null) adds nothing.
            string dataId = param.Value<string>("DataId");
            string blockType = param.Value<string>("BlockType");
            string storageArea = param.Value<string>("StorageArea");
            string category = param.Value<string>("Category");

            // With DataId "d1" and BlockType "Variable" the text is: data_id = 'd1' AND block_type
            // = 'Variable'. With both keys missing it becomes data_id = '' AND block_type = ''.
            StringBuilder wSB = new StringBuilder("data_id = '");
            wSB.Append(EscapeSql(dataId));
            wSB.Append("' AND block_type = '");
            wSB.Append(EscapeSql(blockType));
            wSB.Append("'");
            // StorageArea and Category narrow the match only when they are non-empty. An empty
            // string is treated as absent, not as a match on empty.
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
            MemoryBlockEntity block = BlockDbContext.SelectOneByWhere(wSB.ToString());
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
            // Doubles each single quote, so a'b becomes a''b, and returns null for null.
            return null == value ? null : value.Replace("'", "''");
        }
    }
}
