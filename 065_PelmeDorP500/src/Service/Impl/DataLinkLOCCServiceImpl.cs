/*
 * Deletes a controller through the B service. When the deleted controller was extended, it also
 * reloads the hub and asks the refresh service to rebuild the hub's controller list. A
 * non-extended controller needs no refresh, and failures are only logged.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using CSS = Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 数据访问层通道控制器服务C，实现服务接口
    /// </summary>
    [AppService(Name = "DataLinkLOCCService", Type = typeof(IDataLinkLOCCService))]
    public class DataLinkLOCCServiceImpl: IDataLinkLOCCService
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        //事件服务端客户端
        [AppResource]
        public CSS.IEventServerClient ServerClient;

        //数据访问层通道控制器服务B
        [AppResource("DataLinkLOCBService")]
        public IDataLinkLOCBService LOCBService;

        //数据访问层通道控制器刷新服务
        [AppResource("DataLinkLOCRefreshService")]
        public IDataLinkLOCRefreshService LOCRefreshService;

        /// <summary>
        /// 删除通道控制器
        /// </summary>
        /// <param name="param">删除时所需要的参数</param>
        public void DeleteLOC(JToken param)
        {
            log.Debug("删除通道控制器...");

            string hubId = param.Value<string>("ParentId");

            // Deletion happens first whatever the flag says, so the refresh below runs after the
            // controller is gone.
            LOCBService.DeleteLOC(param);

            // IsExtend is read from the caller's token, not from the database. The token must
            // therefore carry the flag as stored, for example an entry from the controller list.
            bool isExtend = param.Value<bool>("IsExtend");

            //如果不是扩展的通道控制器，可以直接删除，不用刷新通道控制器列表
            if (!isExtend) {}
            //如果是扩展的通道控制器，需要刷新一次通道控制器列表
            else
            {
                log.Debug("调用数据库模块获取通道集线器");

                JToken hubJToken = null;

                ServerClient.CreateRequest("/LOC/GetHub", hubId).Success((hubObject) =>
                {
                    log.Debug("数据库模块成功获取通道集线器");

                    hubJToken = hubObject as JToken;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道集线器");
                }).Request();

                if (hubJToken == null)
                {
                    // If the hub cannot be read, the controller stays deleted but the list is not
                    // refreshed.
                    log.Error("无法获取通道集线器");
                }
                else
                {
                    //通道集线器名称
                    string hubName = hubJToken.Value<string>("Name");

                    //通道集线器描述
                    string hubDescription = hubJToken.Value<string>("Description");

                    log.Debug("刷新通道控制器列表");

                    // The hub description is sent under Description, not ParentDescription as in
                    // the add calls; ParentName carries the hub name.
                    JToken updateLOCListParam = new JObject();
                    updateLOCListParam["ParentId"] = hubId;
                    updateLOCListParam["ParentName"] = hubName;
                    updateLOCListParam["Description"] = hubDescription;

                    LOCRefreshService.UpdateLOCList(updateLOCListParam);
                }
            }

            log.Debug("删除完成");
        }
    }
}
