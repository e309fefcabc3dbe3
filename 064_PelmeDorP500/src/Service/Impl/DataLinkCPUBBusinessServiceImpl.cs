/*
 * Passes the delete-controller request straight through to the DataLinkCPUBService resource, with
 * no transaction, logging or error handling of its own.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Web;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 数据链路：控制器设备（B BusinessService）
    /// </summary>
    [AppService(Name = "DataLinkCPUBBusinessService", Type = typeof(IDataLinkCPUBBusinessService))]
    public class DataLinkCPUBBusinessServiceImpl : IDataLinkCPUBBusinessService
    {

        /// <summary>
        /// 资源：数据链路：控制器设备服务
        /// </summary>
        [AppResource("DataLinkCPUBService")]
        public IDataLinkCPUBService CPUService = default;

        /// <summary>
        /// 删除控制器设备
        /// </summary>
        /// <param name="param">输入参数</param>
        public void DeleteCPU(string param)
        {
            // Any exception from CPUService propagates unchanged to the caller, and no SqlSession
            // transaction surrounds the call.
            CPUService.DeleteCPU(param);
        }
    }
}
