/*
 * Validates one edited channel group record and pushes its new name to two endpoints in turn: the
 * global variable module first, then the database module. Both requests carry the same id and
 * name, under different key names. If any required field is missing, both requests are skipped.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelGroupObserverService", Type = typeof(IDataLinkChannelGroupObserverService))]
    public class DataLinkChannelGroupObserverServiceImpl : IDataLinkChannelGroupObserverService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region Event Bus

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion
        
        public void UpdateModule(JToken param)
        {
            log.Debug("修改通道分组...");
            // Each failed check jumps to END. A null param, an empty ModuleId or an empty Name
            // therefore sends nothing, yet the completion message is still logged.
            if (param == null) {
                log.Error("无法获取修改通道分组的参数");
                goto END;
            }
            var moduleId = param.Value<string>("ModuleId");
            if (string.IsNullOrEmpty(moduleId)){ 
                log.Error("无法获取需要修改的通道分组的ID");
                goto END;
            }
            var moduleName = param.Value<string>("Name");
            if (string.IsNullOrEmpty(moduleName)){ 
                log.Error("通道分组的名称不允许为空");
                goto END;
            }
            log.Debug("调用全局变量管理模块修改通道分组的全局变量分组");
            // Only the id and name are forwarded here, and moduleId is keyed as DataId. Any other
            // field in param is dropped.
            var calvomexParam = new JObject();
            calvomexParam["DataId"] = moduleId;
            calvomexParam["Name"] = moduleName;
            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateGroup", calvomexParam)
                .Success(_ => {
                    log.Debug("全局变量管理模块成功修改通道分组的全局变量分组");
                })
                .Error(ex => {
                    log.Error(ex, "全局变量管理模块未能成功修改通道分组的全局变量分组");
                })
                .Request();

            log.Debug("调用数据库模块修改通道分组的名称");
            var databaseParam = new JObject();
            // The database module receives the same moduleId keyed as GroupId rather than DataId.
            databaseParam["GroupId"] = moduleId;
            databaseParam["Name"] = moduleName;
            // This request is built after the first one whatever its result, because the Error
            // handler above only logs and does not leave the method.
            ServerClient.CreateRequest("/Observer/Channel/Group/UpdateName", databaseParam)
                .Success(_ => {
                    log.Debug("数据库模块成功修改通道分组的名称");
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功修改通道分组的名称");
                })
                .Request();

            END:
            log.Debug("修改完成");
        }
    }
}
