/*
 * Deletes a stored memory block together with every block beneath it. DeleteBlock looks the block
 * up by ID and finds its direct children by their parent_id column. It calls itself for each child
 * and only then removes the block's own row, so a tree is removed from the leaves upward. It
 * changes no other row's sibling links, first/last child pointers or used size.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 内存块数据连接动作服务实现类
    /// </summary>
    [AppService(Name = "DataLinkMemoryBlockActionService", Type = typeof(IDataLinkMemoryBlockActionService))]
    public class DataLinkMemoryBlockActionServiceImpl : IDataLinkMemoryBlockActionService
    {
        //------------------------------------------------------------
        // 属性
        //------------------------------------------------------------

        /// <summary>
        /// 日志
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 内存块数据连接器
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;

        //------------------------------------------------------------
        // 接口实现
        //------------------------------------------------------------

        public void DeleteBlock(string param)
        {
            log.Debug("删除内存块...");
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要删除的内存块的ID");
                // An empty ID or a missing row ends the call without deleting anything. Nothing is
                // thrown and the completion message is still logged, so the caller cannot tell
                // this apart from success.
                goto End;
            }
            MemoryBlockEntity blockEntity = BlockDbContext.SelectByPrimaryKey(param);
            if (blockEntity == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", param);
                goto End;
            }

            // 子内存块
            List<MemoryBlockEntity> childBlockEntityList = BlockDbContext.SelectByWhere("parent_id = '" + param.Replace("'", "''") + "'");
            // A null or empty child list means no recursion, and only this block's row is removed.
            if (childBlockEntityList != null)
            {
                if (childBlockEntityList.Count > 0)
                {
                    log.Debug("删除内存块[{0}]的子内存块列表", param);
                    foreach (MemoryBlockEntity itBlockEntity in childBlockEntityList)
                    {
                        string itBlockId = itBlockEntity.Id;
                        // Example: for A with child B and grandchild C, deleting A removes C, then
                        // B, then A.
                        DeleteBlock(itBlockId);
                    }
                }
            }
            
            // The block's own row goes last, after every row found through its parent_id has been
            // deleted.
            BlockDbContext.DeleteByPrimaryKey(param);
            End:;
            log.Debug("删除完成");
        }
    }
}
