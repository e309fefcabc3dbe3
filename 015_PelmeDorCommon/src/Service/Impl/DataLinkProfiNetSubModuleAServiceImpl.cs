
/*
 * Routes a submodule add to the virtual or the physical submodule service, chosen by the IsVirtual
 * flag in moduleJToken. It returns whatever id that service returns, passing both parameters
 * through unchanged.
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

    [AppService(Name = "DataLinkProfiNetSubModuleAService", Type = typeof(IDataLinkProfiNetSubModuleAService))]
    public class DataLinkProfiNetSubModuleAServiceImpl : IDataLinkProfiNetSubModuleAService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetVirtualSubModuleAService")]
        public IDataLinkProfiNetVirtualSubModuleAService VirtualModuleService;

        [AppResource("DataLinkProfiNetPhysicalSubModuleAService")]
        public IDataLinkProfiNetPhysicalSubModuleAService PhysicalModuleService;

        public string AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            log.Debug("添加PROFINET子模块...");

            //step001
            string moduleId = null;

            // A missing IsVirtual key reads as false in Newtonsoft's Value<bool>, which sends the
            // add down the physical path.
            bool isVirtual = moduleJToken.Value<bool>("IsVirtual");

            if (isVirtual)
            {
                //添加虚拟PROFINET子模块
                moduleId = this.VirtualModuleService.AddModule(addModuleParam, moduleJToken);
            }
            else
            {
                //添加物理PROFINET子模块
                moduleId = this.PhysicalModuleService.AddModule(addModuleParam, moduleJToken);
            }
            //end

            log.Debug("添加完成");
            return moduleId;
        }

    }
}
