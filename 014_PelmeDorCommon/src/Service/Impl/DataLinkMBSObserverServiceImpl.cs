/*
 * Passes an MBS edit on to two modules through the event server client. The whole incoming token
 * goes to the database module's MBS update route. Then the MBS id and name are repackaged and sent
 * to the global variable module to update its matching group. Both requests are always issued, and
 * a failure in either is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;


namespace PelmeDor.Common.Service.Impl
{
    [AppServiceAttribute(Name = "DataLinkMBSObserverService",
        Type = typeof(IDataLinkMBSObserverService))]
    public class DataLinkMBSObserverServiceImpl : IDataLinkMBSObserverService
    {
        [AppResourceAttribute]
        public IEventServerClient ServerClient;
        private static Logger log = LogManager.GetCurrentClassLogger();
        public void UpdateMBS(JToken param)
        {
            log.Debug("修改MBS...");

            // These are read before the first request so the second payload can be built from the
            // same input, with the MBSId value sent as DataId.
            var dataId = param.Value<string>("MBSId");
            var name = param.Value<string>("Name");

            log.Debug("调用数据库模块修改MBS");
            ServerClient.CreateRequest("/Observer/MBS/UpdateMBS",param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改MBS");
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功修改MBS");
                })
                .Request();

            log.Debug("调用全局变量管理模块修改MBS的全局变量分组");
            var param1 = new JObject();
            param1["DataId"] = dataId;
            param1["Name"] = name;
            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateGroup",param1)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功修改MBS的全局变量分组");
                }).Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功修改MBS的全局变量分组");
                })
                .Request();

            log.Debug("修改完成");

        }
    }
}
