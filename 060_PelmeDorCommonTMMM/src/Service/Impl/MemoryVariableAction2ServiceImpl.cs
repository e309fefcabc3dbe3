/*
 * Adds and removes memory variables through the remote memory module, choosing the boolean
 * endpoints for variables of Size 1 and the general variable endpoints otherwise. AppendVariable
 * reads the size from the request and forwards the request unchanged. DeleteVariable instead looks
 * up the stored block by ID through BlockDbContext to read its size, then sends only the ID.
 */
namespace PelmeDor.Common.TMMM.Service.Impl
{
    using NLog;
    using Newtonsoft.Json.Linq;
    using Mimevan.Tools.App.Local;
    using PelmeDor.Common.TMMM.Dao;
    using PelmeDor.Common.TMMM.Service;
    using PelmeDor.Common.TMMM.Entity;
    using PelmeDor.Common.TMMM.Service.Impl;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.CSS.Local;

    /// <summary>
    /// 表示内存变量操作2服务模块
    /// </summary>
    [AppService(Name = "MemoryVariableAction2Service", Type = typeof(IMemoryVariableAction2Service))]
    public class MemoryVariableAction2ServiceImpl : IMemoryVariableAction2Service
    {
        /// <summary>
        /// 获取或设置事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 获取或设置内存块数据访问对象
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;
        /// <summary>
        /// 追加内存变量
        /// </summary>
        /// <param name="param">追加内存变量的参数</param>
        /// <returns>返回追加的内存变量的ID</returns>
        public string AppendVariable(JToken param)
        {
            log.Debug("追加内存变量...");
            // Returned as null when param is null, when the request fails, or when the reply is
            // not a string.
            string variableId = null;
            if (param == null)
            {
                log.Error("无法获取追加变量的参数");
                goto End;
            }
            // A missing Size reads as 0 and so goes to the general variable endpoint.
            int varSize = param.Value<int>("Size");
            if (varSize == 1)
            {
                log.Debug("调用内存管理模块追加布尔变量");
                ServerClient.CreateRequest("/Memory/Boolean/Action/AppendVariable", param)
                .Success(variableIdObject =>
                {
                    log.Debug("内存管理模块成功追加布尔变量");
                    variableId = variableIdObject as string;
                })
                .Error(ex => log.Error(ex, "内存管理模块未能成功追加布尔变量"))
                .Request();
            }
            else
            {
                log.Debug("调用内存管理模块追加内存变量");
                // The whole param object is forwarded, so the remote endpoint receives every field
                // the caller supplied, not only Size.
                ServerClient.CreateRequest("/Memory/Variable/Action/Append", param)
                .Success(variableIdObject =>
                {
                    log.Debug("内存管理模块成功追加内存变量");
                    variableId = variableIdObject as string;
                })
                .Error(ex => log.Error(ex, "内存管理模块未能成功追加内存变量"))
                .Request();
            }
            End:
            log.Debug("追加完成");
            return variableId;
        }
        /// <summary>
        /// 删除内存变量
        /// </summary>
        /// <param name="param">需要删除的内存变量的ID</param>
        public void DeleteVariable(string param)
        {
            log.Debug("删除内存变量...");
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要删除的内存变量的ID");
                goto End;
            }
            // 获取变量块
            MemoryBlockEntity varBlock = BlockDbContext.SelectByPrimaryKey(param);
            // The stored size picks the endpoint, so an ID with no stored block stops here before
            // any request is sent.
            if (varBlock == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", param);
                goto End;
            }
            int varSize = varBlock.Size;
            if (varSize == 1)
            {
                log.Debug("调用内存管理模块删除布尔变量");
                // The request body is the bare ID string rather than a JSON object.
                ServerClient.CreateRequest("/Memory/Boolean/Action/DeleteVariable", param)
                .Success(_ => log.Debug("内存管理模块成功删除布尔变量"))
                .Error(ex => log.Error(ex, "内存管理模块未能成功删除布尔变量"))
                .Request();
            }
            else
            {
                log.Debug("调用内存管理模块删除内存变量");
                ServerClient.CreateRequest("/Memory/Variable/Action/Delete", param)
                .Success(_ => log.Debug("内存管理模块成功删除内存变量"))
                .Error(ex => log.Error(ex, "内存管理模块未能成功删除内存变量"))
                .Request();
            }
            End:
            log.Debug("删除完成");
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
