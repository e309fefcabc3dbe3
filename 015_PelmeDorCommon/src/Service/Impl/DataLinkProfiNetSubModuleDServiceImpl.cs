
/*
 * Deletes a submodule by id after loading its record from the database module and checking whether
 * it may be removed. Virtual and fixed submodules are refused with an error log and left in place.
 * Only a physical, non-fixed record goes, exactly as loaded, to the physical delete service.
 */
namespace PelmeDor.Common.Service.Impl
{
    //------------------------------------------------
    //数据链服务 - PROFINET子模块
    //------------------------------------------------
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    [AppService(Name = "DataLinkProfiNetSubModuleDService", Type = typeof(IDataLinkProfiNetSubModuleDService))]
    public class DataLinkProfiNetSubModuleDServiceImpl : IDataLinkProfiNetSubModuleDService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetPhysicalSubModuleBService")]
        public IDataLinkProfiNetPhysicalSubModuleBService ModuleService;

        /// <summary>
        /// param is the submodule id, sent as the whole request body.
        /// </summary>
        public void DeleteModule(string param)
        {
            log.Debug("删除PROFINET子模块...");

            //step001
            log.Debug("调用数据库模块获取需要需要删除的PROFINET子模块");
            JToken moduleJToken = null;
            this.ServerClient.CreateRequest("/ProfiNet/Sub/GetModule", param)
                .Success((moduleObject) => {
                    log.Debug("数据库模块成功获取需要需要删除的PROFINET子模块");
                    moduleJToken = moduleObject as JToken;
                })
                .Error((ex)=>{
                    log.Error(ex,"数据库模块未能成功获取需要需要删除的PROFINET子模块");
                }).Request();

            if (moduleJToken == null)
            {
                log.Error("无法获取需要删除的PROFINET子模块");
                goto _ending;
            }

            bool isVirtual = moduleJToken.Value<bool>("IsVirtual");

            if (isVirtual)
            {
                log.Error("该PROFIENT子模块是虚拟子模块");
                goto _ending;
            }

            // The fixed check follows the virtual check, so a submodule that is both virtual and
            // fixed logs only the virtual error.
            bool isFixed = moduleJToken.Value<bool>("IsFixed");

            if (isFixed)
            {
                log.Error("该PROFIENT子模块是固定子模块");
                goto _ending;
            }

            // The loaded record is passed rather than the caller's id, so the delete service works
            // from the database's values.
            this.ModuleService.DeleteModule(moduleJToken);
            //end

            _ending:

            log.Debug("删除完成");
        }

    }
}
