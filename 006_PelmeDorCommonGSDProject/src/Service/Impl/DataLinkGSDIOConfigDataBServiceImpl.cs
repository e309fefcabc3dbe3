/*
 * Deletes a project's IO configuration data by parent Id with one event-server request; the device
 * deletion passes a device Id here.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 数据链路GSD读写配置数据B服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDIOConfigDataBService", Type = typeof(IDataLinkGSDIOConfigDataBService))]
    public class DataLinkGSDIOConfigDataBServiceImpl : IDataLinkGSDIOConfigDataBService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 根据父级Id删除读写配置数据
        /// </summary>
        /// <param name="param">父级Id</param>
        public void DeleteDataByParentId(string param)
        {
            log.Debug("删除项目的GSD读写配置数据...");

            // 删除读写配置数据
            log.Debug("调用数据库模块删除项目的GSD读写配置数据");
            // param is sent to the server unchanged. Success and failure are only logged, so the
            // method returns normally either way and the caller cannot tell whether anything was
            // deleted.
            ServerClient.CreateRequest("/Project/GSD/IO/Config/DeleteDataByParentId", param)
                        .Success(_ =>
                                    {
                                        log.Debug("数据库模块成功删除项目的GSD读写配置数据");
                                    })
                        .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能成功删除项目的GSD读写配置数据");
                                    })
                        .Request();
            
            log.Debug("删除完成");
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
