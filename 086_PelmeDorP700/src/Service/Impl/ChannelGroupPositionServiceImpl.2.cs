/*
 * Returns a module's position list and also triggers a save step on every call. It first requests
 * /TMMM/GetPositionListByWatch with the incoming string. It then sends the same string to
 * /SI_Driver/IO/SaveCoilsByAssemblys and finally returns the list from the first request. The save
 * reply is ignored, so the result depends only on the first call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// P700智能IOC模块内存地图服务实现
    /// </summary>
    [AppService(
        Names = new string[] { "ChannelGroupPositionService" },
        Types = new Type[] { typeof(IChannelGroupPositionService) }
    )]
    public class ChannelGroupPositionServiceImpl : IChannelGroupPositionService
    {
        /// <summary>
        /// 通信客户端，连接至数据库控制器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        // 日志记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取扩展模块的内存分组指针列表
        /// </summary>
        /// <param name="param">扩展模块的内存分组指针</param>
        /// <returns>扩展模块的内存分组指针列表</returns>
        public JArray GetPositionList(string param)
        {
            // 获取所有内存块
            log.Debug("调用智能IO模块获取扩展模块所有点位名单");
            // Stays null when the reply is missing or not a JArray. The save request is still sent
            // in that case.
            JArray positionJArray = null;
            ServerClient.CreateRequest("/TMMM/GetPositionListByWatch", param)
                .Success((assemblyObject) =>
                {
                    log.Debug("智能IO模块成功获取扩展模块所有点位名单");
                    positionJArray = assemblyObject as JArray;
                })
                .Error((ex) =>
                {
                    throw new Exception("启动内存监视时获取扩展模块所有点位名单失败", ex);
                })
                .Request();

            log.Debug("在装载表中的模块点位能保存近SDAC内存中的量");
            // Runs after the list request on every call, so GetPositionList is not a read-only
            // operation.
            ServerClient.CreateRequest("/SI_Driver/IO/SaveCoilsByAssemblys", param)
                .Success((boolObject) =>
                {
                    log.Debug("成功保存近SDAC内存中的量");
                })
                .Error((ex) =>
                {
                    throw new Exception("未能成功保存近SDAC内存中的量", ex);
                })
                .Request();

            return positionJArray;
        }

    }
}
