/*
 * Handles the event raised when a memory block's start index changes. The block row is read from
 * MemoryBlockDbContext, and the method continues only for Variable blocks that have a data ID. It
 * then asks for the block's absolute address over ServerClient and passes the data ID and that
 * address to VariableMonitor.Moved. Any failed check or failed request ends the method early after
 * logging.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using NLog;
using System;

namespace PelmeDor.Common.TMMM.Service.Impl {
    /// <summary>
    /// 内存变量事件
    /// </summary>
    [AppService(Name = "MemoryVariableEventService", Type = typeof(IMemoryVariableEventService))]
    public class MemoryVariableEventServiceImpl : IMemoryVariableEventService {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// 内存块的数据库上下文
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext = null;

        /// <summary>
        /// 内存变量监视器
        /// </summary>
        [AppResource("MemoryVariableMonitor")]
        public IMemoryVariableMonitor VariableMonitor = null;

        /// <summary>
        /// 内存变量移动事件
        /// </summary>
        /// <param name="param">内存变量的ID</param>
        public void StartIndexChanged(string param) {
            log.Debug("内存变量移动事件...");

            // Both null and empty IDs stop the method before any database access.
            if (string.IsNullOrEmpty(param)) {
                log.Error("无法获取移动的内存变量的ID");
                log.Debug("事件完成");
                return;
            }

            // The row is read straight from the table context, not through the server client.
            MemoryBlockEntity blockEntity = BlockDbContext.SelectByPrimaryKey(param);
            if (null == blockEntity) {
                log.Error("无法获取ID为“{0}”的内存块", param);
                log.Debug("事件完成");
                return;
            }

            // Blocks of any type other than Variable are skipped, so only variables trigger an
            // address update.
            string blockType = blockEntity.BlockType;
            if (string.IsNullOrEmpty(blockType)) {
                log.Debug("无法获取内存块[{0}]的内存块类型", param);
                log.Debug("事件完成");
                return;
            } else if (blockType != MemoryBlockTypeEnum.Variable) {
                log.Debug("内存块[{0}]不是内存变量", param);
                log.Debug("事件完成");
                return;
            }

            // The data ID is the key Moved uses downstream, so a variable without one cannot be
            // updated.
            string dataId = blockEntity.DataId;
            if (string.IsNullOrEmpty(dataId)) {
                log.Debug("内存块[{0}]不是内存变量", param);
                log.Debug("事件完成");
                return;
            }

            log.Debug("调用内存管理模块获取内存变量的绝对地址");
            // If the address request fails, Moved is not called.
            int startIndex = 0;
            // Needed because a real start index of 0 can't be told apart from the default; the
            // flag records whether the success callback ran.
            bool addressFound = false;
            ServerClient.CreateRequest("/Memory/Block/Count/GetAbsoluteAddress", param)
                .Success((startIndexObject) => {
                    log.Debug("内存管理模块成功获取内存变量的绝对地址");
                    // The unboxing cast needs the reply to be a boxed int.
                    startIndex = (int)startIndexObject;
                    addressFound = true;
                })
                .Error((ex) => {
                    log.Error(ex, "内存管理模块未能成功获取内存变量的绝对地址");
                })
                .Request();

            if (!addressFound) {
                log.Debug("事件完成");
                return;
            }

            // Runs only when the address was received, and passes the data ID rather than the
            // block ID.
            VariableMonitor.Moved(dataId, startIndex);

            log.Debug("事件完成");
        }
    }
}
