
/*
 * Routes a submodule delete to the virtual or the physical delete service by the IsVirtual flag in
 * param, passing the same token to either one.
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

    [AppService(Name = "DataLinkProfiNetSubModuleBService", Type = typeof(IDataLinkProfiNetSubModuleBService))]
    public class DataLinkProfiNetSubModuleBServiceImpl : IDataLinkProfiNetSubModuleBService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetVirtualSubModuleBService")]
        public IDataLinkProfiNetVirtualSubModuleBService VirtualModuleService;

        [AppResource("DataLinkProfiNetPhysicalSubModuleBService")]
        public IDataLinkProfiNetPhysicalSubModuleBService PhysicalModuleService;

        /// <summary>
        /// A missing IsVirtual key reads as false, so such a param is deleted as a physical
        /// submodule.
        /// </summary>
        public void DeleteModule(JToken param)
        {
            log.Debug("删除PROFINET子模块...");
            //step001

            bool isVirtual = param.Value<bool>("IsVirtual");

            if (isVirtual)
            {
                //删除虚拟PROFINET子模块
                this.VirtualModuleService.DeleteModule(param);
            }
            else
            {
                //删除物理PROFINET子模块
                this.PhysicalModuleService.DeleteModule(param);
            }
            //end

            log.Debug("删除完成");
        }

    }
}
