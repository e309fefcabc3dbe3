/*
 * Forwards memory group allocation and release to the memory management module. AllocGroup chooses
 * between the Action2/Alloc and Action2/Malloc requests by whether the parameters carry a
 * StartIndex value, and returns the id from the reply. FreeGroup passes the given id to
 * Action2/Free.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 内存分组操作服务模块内存分组操作服务实现2
    /// </summary>
    [AppService(Name = "MemoryGroupAction2Service", Type = typeof(IMemoryGroupAction2Service))]
    public class MemoryGroupAction2ServiceImpl : IMemoryGroupAction2Service
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 分配一个内存分组
        /// </summary>
        /// <param name="param">内存分组参数</param>
        /// <returns>内存分组ID</returns>
        public string AllocGroup(JToken param)
        {
            log.Debug("分配内存分组...");

            // Stays null when param is null, when the request fails, or when the reply is not a
            // string.
            string groupId = null;

            if (null == param)
            {
                log.Error("无法获取分配内存分组的参数");
                goto done;
            }

            // A missing StartIndex, or one holding an object or array, gives no JValue and selects
            // Alloc. Any plain value, including JSON null, selects Malloc. The same param is
            // forwarded unchanged in both cases.
            if (null == (param["StartIndex"] as JValue))
            {
                log.Debug("调用内存管理模块分配内存块");

                ServerClient.CreateRequest("/Memory/Block/Action2/Alloc", param)
                .Success(groupIdObject =>
                {
                    log.Debug("内存管理模块成功分配内存块");
                    groupId = groupIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功分配内存块");
                })
                .Request();
            }
            else
            {
                log.Debug("调用内存管理模块分配内存块");

                ServerClient.CreateRequest("/Memory/Block/Action2/Malloc", param)
                .Success(groupIdObject =>
                {
                    log.Debug("内存管理模块成功分配内存块");
                    groupId = groupIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功分配内存块");
                })
                .Request();
            }

        done:
            log.Debug("分配完成");

            return groupId;
        }

        /// <summary>
        /// 释放一个内存分组
        /// </summary>
        /// <param name="param">内存分组ID</param>
        public void FreeGroup(string param)
        {
            log.Debug("释放内存分组...");

            log.Debug("调用内存管理模块释放内存块");

            // The id is sent without a null or empty check; the outcome is only logged and nothing
            // is returned to the caller.
            ServerClient.CreateRequest("/Memory/Block/Action2/Free", param)
            .Success(_ =>
            {
                log.Debug("内存管理模块成功释放内存块");
            })
            .Error(ex =>
            {
                log.Error(ex, "内存管理模块未能成功释放内存块");
            })
            .Request();

            log.Debug("释放完成");
        }
    }
}
