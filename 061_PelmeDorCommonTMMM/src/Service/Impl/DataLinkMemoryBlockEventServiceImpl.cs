/*
 * Two helpers over memory block sizes. CheckFreeSize reads a block's stored record and reports
 * whether its unused capacity covers a requested size. AlignmentByte rounds a size up to the next
 * multiple of 8. They share only the logger and the injected block data context, and neither
 * changes stored data.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using System;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 内存块数据连接事件服务实现类
    /// </summary>
    [AppService(Name = "DataLinkMemoryBlockEventService", Type = typeof(IDataLinkMemoryBlockEventService))]
    public class DataLinkMemoryBlockEventServiceImpl : IDataLinkMemoryBlockEventService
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

        public bool CheckFreeSize(JToken param)
        {
            log.Debug("检查内存块的空闲区域容量...");
            // Every rejected input leaves this false: a null token, a missing BlockId, a negative
            // Size or an unknown block. So false means either "not enough room" or "could not
            // check".
            bool result = false;
            if (param == null)
            {
                log.Error("无法获取检查内存块的空闲区域容量的参数...");
                goto End;
            }
            string blockId = param.Value<string>("BlockId");
            if (string.IsNullOrEmpty(blockId))
            {
                log.Error("无法获取需要检查空闲区域内存容量的内存块的ID");
                goto End;
            }
            int size = param.Value<int>("Size");
            // Zero passes this check, so a request for 0 is true for any found block whose
            // UsedSize does not exceed its Size.
            if (size < 0)
            {
                log.Error("目标容量不允许为空");
                goto End;
            }
            MemoryBlockEntity blockEntity = BlockDbContext.SelectByPrimaryKey(blockId);
            if (blockEntity == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", blockId);
                goto End;
            }
            // Example: Size 64 and UsedSize 40 leave 24, so a request of 24 returns true and one
            // of 32 returns false.
            int leftSize = blockEntity.Size - blockEntity.UsedSize;
            result = leftSize >= size;
        End:;
            log.Debug("检查完成");
            return result;
        }

        public int AlignmentByte(int size)
        {
            // Only positive sizes are rounded; 0 and negative values come back unchanged.
            int result = size;
            // 不足8字节的部分向8字节对齐
            if (result > 0)
            {
                // Example: 5 becomes 8. 13 has remainder 5, so it becomes (1 + 1) * 8 = 16. 16 has
                // no remainder and stays 16.
                if (result < 8)
                {
                    result = 8;
                }
                else
                {
                    int mod = result % 8;
                    if (mod != 0)
                    {
                        int quotient = result / 8;
                        result = (quotient + 1) * 8;
                    }
                }
            }
            log.Debug("内存对齐: [{0} => {1}]", size, result);
            return result;
        }
    }
}
