/*
 * Adds the interface card of a controller under a given parent. The controller's name is looked up
 * through the hardware configuration endpoint, and the first entry of the returned LOCList is
 * handed to LOCAService. No transaction is opened here.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Web;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 数据链路：控制器设备（D Service）
    /// </summary>
    [AppService(Name = "DataLinkCPUDService", Type = typeof(IDataLinkCPUDService))]
    public class DataLinkCPUDServiceImpl : IDataLinkCPUDService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 资源：事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = default;

        /// <summary>
        /// 资源：数据链路：LOC,接口卡服务
        /// </summary>
        [AppResource("DataLinkLOCAService")]
        public IDataLinkLOCAService LOCAService = default;


        /// <summary>
        /// 添加CPU IO
        /// </summary>
        /// <param name="param">输入参数</param>
        public void AddCPUIOByName(JToken param)
        {
            log.Debug("添加CPU IO...");

            // Only two values are read from the input: CPUName, used for the lookup, and ParentId,
            // copied into the LOC request. Other keys are ignored.
            string cpuName = param.Value<string>("CPUName");
            string parentId = param.Value<string>("ParentId");

            // A failed lookup is logged and reported to the caller.
            log.Debug("调用硬件配置模块获取控制器设备");
            JToken deviceJToken = null;
            Exception lookupError = null;
            ServerClient.CreateRequest("/Hardware/CPU/GetCPU", cpuName)
                .Success((object deviceObject) =>
                {
                    log.Debug("硬件配置模块成功获取控制器设备");
                    //参数赋值
                    deviceJToken = deviceObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "硬件配置模块未能成功获取控制器设备");
                    lookupError = ex;
                })
                .Request();
            // Both an Error callback and a lookup that yields no JToken throw. In the second case
            // lookupError is null, so the InvalidOperationException has no inner exception.
            if (lookupError != null || deviceJToken == null)
            {
                throw new InvalidOperationException("硬件配置模块未能成功获取控制器设备", lookupError);
            }
            if (deviceJToken != null)
            {
                JArray locJArray = deviceJToken["LOCList"] as JArray;
                // A missing or empty LOCList adds nothing, and the method still ends normally.
                // When there are several entries, only the one at index 0 is added.
                if (locJArray != null && locJArray.Count > 0)
                {
                    // The request carries only ParentId; the card's own data goes to AddLOC as the
                    // second argument.
                    JToken addLOCParam = new JObject();
                    addLOCParam["ParentId"] = parentId;

                    JArray moduleJArray = locJArray[0]["ModuleList"] as JArray;

                    //添加接口卡
                    LOCAService.AddLOC(addLOCParam, locJArray[0]);
                }
            }

            log.Debug("添加完成");
        }
    }
}
