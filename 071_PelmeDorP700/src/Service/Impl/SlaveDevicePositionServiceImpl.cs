/*
 * Fetches the free slave positions under a parent by sending a request to the database module
 * through the injected IEventServerClient. The request carries the parent id and the category
 * Slave. A success callback stores the reply if it is a JArray, and an error callback only logs.
 * The result is read right after Request() returns, so it reflects whatever the callbacks have set
 * by then.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(
        Names = new string[] { "SlaveDevicePositionService" },
        Types = new Type[] { typeof(ISlaveDevicePositionService) }
    )]
    public class SlaveDevicePositionServiceImpl : ISlaveDevicePositionService
    {
        /* 日志记录器 */
        private static Logger log = LogManager.GetCurrentClassLogger();

        /* 与数据库模块通信的服务器客户端 */
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取位置资源列表
        /// </summary>
        /// <param name="param">需要查询的位置资源的父项信息</param>
        /// <returns>位置列表</returns>
        public JArray GetPositionList(string param)
        {
            // Empty text is refused the same way as null, both with ArgumentNullException.
            if (param == null || param.Length < 1)
            {
                throw new ArgumentNullException("无法获取需要查询的资源的父项ID");
            }
            log.Debug("获取位置资源列表...");

            log.Debug("调用数据库模块获取位置资源列表");
            JArray positionJArray = null;
            JToken requestJToken = new JObject();
            requestJToken["ParentId"] = param;
            requestJToken["Category"] = "Slave";
            ServerClient.CreateRequest("/Position/GetFreeResourceList", requestJToken)
                .Success((object positionListObject) =>
                {
                    log.Debug("数据库模块成功获取位置资源列表");
                    // A reply that is not a JArray leaves the result null.
                    positionJArray = positionListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取位置资源列表");
                })
                .Request();

            log.Debug("获取完成");

            // The method returns null after an error, for a reply that is not an array, and when
            // the array is empty.
            return positionJArray != null && positionJArray.Count > 0 ? positionJArray : null;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public SlaveDevicePositionServiceImpl()
        {
        }
    }
}
