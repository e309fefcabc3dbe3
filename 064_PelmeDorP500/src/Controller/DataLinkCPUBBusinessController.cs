/*
 * Removes a hub CPU by name under "/Business/CPU", a route prefix it shares with the controllers
 * that add CPUs and CPU IO. The name is handed to the service bound to CPUService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 枢纽BUS上所有智能设备列表，增加、删除页面 控制器
    /// </summary>
    [AppController("/Business/CPU")]
    public class DataLinkCPUBBusinessController
    {
        /// <summary>
        /// 枢纽CPU相关的业务服务
        /// </summary>
        [AppResource("DataLinkCPUBBusinessService")]
        public IDataLinkCPUBBusinessService CPUService;

        /// <summary>
        /// 删除某个枢纽CPU
        /// </summary>
        /// <param name="param">请求参数： CPU名称</param>
        [AppUri("DeleteCPU")]
        public void DeleteCPU([AppParameter] String param)
        {
            // Nothing is returned to the caller; what happens for an unknown or empty name is up
            // to the service.
            this.CPUService.DeleteCPU(param);
        }
    }
}
