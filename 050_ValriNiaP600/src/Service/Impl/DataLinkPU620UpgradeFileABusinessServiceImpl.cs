/*
 * Passes GetFile straight to the upgrade-file service in FileService, the resource named in its
 * AppResource attribute; if that field is unset, the call throws NullReferenceException.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Service.Impl
{
    [AppService(Name = "DataLinkPU620UpgradeFileABusinessService", Type = typeof(IDataLinkPU620UpgradeFileABusinessService))]
    public class DataLinkPU620UpgradeFileABusinessServiceImpl :
        IDataLinkPU620UpgradeFileABusinessService
    {
        [AppResource("DataLinkPU620UpgradeFileAService")]
        public IDataLinkPU620UpgradeFileAService FileService;

        public JToken GetFile(string param)
        {
            return FileService.GetFile(param);
        }
    }
}
