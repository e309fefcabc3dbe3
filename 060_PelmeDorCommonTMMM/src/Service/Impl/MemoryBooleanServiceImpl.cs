/*
 * Finds the boolean area under a parent block that should receive the next boolean variable. It
 * loads the parent, builds a condition matching Variable children with an empty or null data_id, a
 * used_size below 8, and the parent's storage area and category, then takes the first row of that
 * query. A null return means the parent ID was empty, the parent was missing or no area has room.
 */
using NLog;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using Mimevan.Tools.Bus.Local;
using System.Text;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 布尔区服务实现类
    /// </summary>
    [AppService(Name = "MemoryBoolean" +
                       "Service", 
        Type = typeof(IMemoryBooleanService))]
    public class MemoryBooleanServiceImpl : IMemoryBooleanService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// 内存块DB核心
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;
        
        /// <summary>
        /// 获取指定父内存块下的布尔区
        /// </summary>
        /// <param name="param">父项ID</param>
        /// <returns>布尔区ID</returns>
        public string GetGroupByParentId(string param)
        {
            log.Debug("获取布尔区...");

            // 返回值
            string groupId = null;
            
            // 参数有效性检查
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取获取布尔区的父项ID");
            }
            else
            {
                // 获取父内存块
                MemoryBlockEntity parent = BlockDbContext.SelectByPrimaryKey(param);
                if (parent == null)
                {
                    log.Error("无法获取ID为“{0}”的父内存块", param);
                }
                else
                {
                    // 叠加父项、类型、数据对象和已用尺寸匹配条件
                    StringBuilder wheresb = new StringBuilder("parent_id = '");
                    // Text values are quote-doubled before being placed in the condition.
                    wheresb.Append(param.Replace("'", "''"));
                    wheresb.Append("' AND block_type = '");
                    wheresb.Append("Variable");
                    wheresb.Append("' AND (data_id = '' OR data_id IS NULL)");
                    wheresb.Append(" AND used_size < 8");
                    // 叠加储存区匹配条件
                    if (string.IsNullOrEmpty(parent.StorageArea))
                    {
                        // When the parent has no storage area, both empty and NULL count as a
                        // match; the category condition below follows the same rule.
                        wheresb.Append(" AND (storage_area = '' OR storage_area IS NULL)");
                    }
                    else
                    {
                        wheresb.Append(" AND storage_area = '");
                        wheresb.Append(parent.StorageArea.Replace("'", "''"));
                        wheresb.Append("'");
                    }
                    // 叠加分类匹配条件
                    if (string.IsNullOrEmpty(parent.Category))
                    {
                        wheresb.Append(" AND (category = '' OR category IS NULL)");
                    }
                    else
                    {
                        wheresb.Append(" AND category = '");
                        wheresb.Append(parent.Category.Replace("'", "''"));
                        wheresb.Append("'");
                    }
                    // 叠加排序条件
                    wheresb.Append(" ORDER BY used_size DESC, start_index LIMIT 1");
                    
                    // 查询
                    MemoryBlockEntity block = BlockDbContext.SelectOneByWhere(wheresb.ToString());
                    // Rows were ordered by used_size descending and then start_index, so the
                    // fullest area with room is filled first; with areas holding 7 and 3, the one
                    // with 7 is returned.
                    if (block != null)
                    {
                        // 查询数据成功
                        groupId = block.Id;
                    }
                }
            }

            log.Debug("获取完成");
            
            // 返回值
            return groupId;
        }
    }
}
