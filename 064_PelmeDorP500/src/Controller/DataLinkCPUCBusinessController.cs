/*
 * Adds a hub CPU by name under "/Business/CPU", a route prefix it shares with the delete-CPU and
 * add-IO controllers. The name is forwarded unchanged to the service bound to CPUService.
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
    public class DataLinkCPUCBusinessController
    {
        /// <summary>
        /// 枢纽CPU相关的业务服务
        /// </summary>
        [AppResource("DataLinkCPUCBusinessService")]
        public IDataLinkCPUCBusinessService CPUService;

        /// <summary>
        /// 新增枢纽CPU到P500机架
        /// </summary>
        /// <param name="param">请求参数： CPU名称</param>
        [AppUri("AddCPUByName")]
        public void AddCPUByName([AppParameter] String param)
        {
            // Returns no result, so the caller cannot tell from the return value whether the CPU
            // was added.
            this.CPUService.AddCPUByName(param);
        }
    }
}
