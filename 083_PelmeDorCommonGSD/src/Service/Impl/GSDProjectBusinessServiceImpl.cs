/*
 * Passes GSD project startup and shutdown straight to the project data-link service. It adds no
 * logic, logging or error handling of its own, so any exception from that service reaches the
 * caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD项目业务服务实现类
    /// </summary>
    [AppService(
            Name = "GSDProjectBusinessService",
            Type = typeof(IGSDProjectBusinessService)
        )]
    public class GSDProjectBusinessServiceImpl : IGSDProjectBusinessService
    {
        #region 变量

        /// <summary>
        /// Both methods call this field, which the class never sets itself; it is marked as the
        /// AppResource named DataLinkGSDProjectService.
        /// </summary>
        [AppResource("DataLinkGSDProjectService")]
        public IDataLinkGSDProjectService ProjectService;

        #endregion

        #region IGSDProjectBusinessService 成员

        /// <summary>
        /// GSD项目启动
        /// </summary>
        public void Startup()
        {
            ProjectService.Startup();
        }

        /// <summary>
        /// GSD项目关闭
        /// </summary>
        public void Shutdown()
        {
            ProjectService.Shutdown();
        }

        #endregion
    }
}
