/*
 * Passes a communication-group id through to the injected data-item C service and returns its list
 * of parameter-record data items.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    ///  GSD通讯组参数记录数据项C程序服务接口的调用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDParameterRecordDataItemCBusinessService", Type = typeof(ITransportGSDParameterRecordDataItemCBusinessService))]
    public class TransportGSDParameterRecordDataItemCBusinessServiceImpl : ITransportGSDParameterRecordDataItemCBusinessService
    {
        /// <summary>
        /// GSD通讯组参数记录数据项C程序服务
        /// </summary>
        [AppResource("Project.TransportGSDParameterRecordDataItemCService")]
        public ITransportGSDParameterRecordDataItemCService ItemService;

        /// <summary>
        /// 获取项目的GSD参数记录数据项的列表
        /// </summary>
        /// <param name="param">GSD通讯组的标识</param>
        /// <returns>GSD参数记录数据项的列表</returns>
        public JArray GetItemList(string param)
        {
            // There is no logging, caching or error handling here; a null list and any exception
            // from the service go straight to the caller.
            return ItemService.GetItemList(param);
        }
    }
}
