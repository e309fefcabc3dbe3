using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 枢纽BUS上所有智能设备列表，增加、删除页面 控制器
    /// </summary>
    [AppController("/Business/CPU")]
    public class DataLinkCPUDBusinessController
    {
        /// <summary>
        /// 枢纽CPU相关的业务服务
        /// </summary>
        [AppResource("DataLinkCPUDBusinessService")]
        public IDataLinkCPUDBusinessService CPUService;

        /// <summary>
        /// 新增枢纽CPU某个IO
        /// </summary>
        /// <param name="param">请求参数{"CPUName": "CPU1", "IOType": "DI", "Name": "DI1",  "IOAddress": 11000 }</param>
        [AppUri("AddCPUIOByName")]
        public void AddCPUIOByName([AppParameter] JToken param)
        {
            // The request carries the CPU name, the IO type, the IO name and an IO address; this
            // controller only forwards it to the service.
            this.CPUService.AddCPUIOByName(param);
        }
    }
}
