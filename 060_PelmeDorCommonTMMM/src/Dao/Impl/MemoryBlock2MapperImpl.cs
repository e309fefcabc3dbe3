/*
 * Writes changes to rows of the memory_blocks table by building UPDATE statements as text and
 * running them through SqlRunner.Update, returning whatever that call returns. Each column value
 * is written as NULL when the argument is null or empty, otherwise as a single-quoted literal with
 * every single quote doubled, so O'Neil becomes 'O''Neil'. The row is picked by id, escaped the
 * same way. The two methods share no state and can be called in any order.
 */
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.Common.TMMM.Dao.Impl
{
    /// <summary>
    /// 网络内存交互扩展层内存块数据映射实现类
    /// </summary>
    [AppRepository(Name = "MemoryBlock2Mapper", Type = typeof(IMemoryBlock2Mapper))]
    public class MemoryBlock2MapperImpl : BaseDao, IMemoryBlock2Mapper
    {
        
        /// <summary>
        /// 修改指定内存块数据对象ID
        /// </summary>
        /// <param name="blockId">内存块ID</param>
        /// <param name="dataId">数据对象ID</param>
        public int UpdateDataId(string blockId, string dataId)
        {
            // 准备SQL语句构造器
            StringBuilder sb = new StringBuilder("UPDATE memory_blocks SET data_id = ");
            // An empty dataId is treated like null and clears the column, so an empty-string data
            // ID cannot be stored through this method.
            if (string.IsNullOrEmpty(dataId))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                // Doubling quotes keeps the value inside one SQL string literal.
                sb.Append(dataId.Replace("'", "''"));
                sb.Append("'");
            }
            sb.Append(" WHERE id='");
            // If blockId is null the conditional access yields null, Append adds nothing, and the
            // statement ends with id=''.
            sb.Append(blockId?.Replace("'", "''"));
            sb.Append("'");
            
            // 提交SQL语句
            return SqlRunner.Update(sb.ToString());
        }

        
        /// <summary>
        /// 修改指定内存块基本信息
        /// </summary>
        /// <param name="blockId">内存块ID</param>
        /// <param name="storageArea">储存区（为空时设为NULL）</param>
        /// <param name="category">内存块分类（为空时设为NULL）</param>
        /// <param name="desc">内存块描述（为空时设为NULL）</param>
        /// <returns>修改的内存块数量</returns>
        public int UpdateBlock(string blockId, string storageArea, string category, string desc)
        {
            // 准备SQL语句构造器
            StringBuilder sb = new StringBuilder("UPDATE memory_blocks SET storage_area = ");
            // All three columns are always written, so passing null or empty for any one of them
            // clears that column rather than keeping its old value.
            if (string.IsNullOrEmpty(storageArea))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(storageArea.Replace("'", "''"));
                sb.Append("'");
            }
            sb.Append(", category = ");
            if (string.IsNullOrEmpty(category))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(category.Replace("'", "''"));
                sb.Append("'");
            }
            sb.Append(", description = ");
            if (string.IsNullOrEmpty(desc))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(desc.Replace("'", "''"));
                sb.Append("'");
            }
            sb.Append(" WHERE id = '");
            sb.Append(blockId?.Replace("'", "''"));
            sb.Append("'");
            
            // 提交SQL语句
            return SqlRunner.Update(sb.ToString());
        }
    }
}
