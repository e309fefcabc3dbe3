/*
 * Passes GetFile straight to the upgrade-file service in FileService, the resource named in its
 * AppResource attribute; if that field is unset, the call throws NullReferenceException.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Service.Impl
{
    [AppService(Name = "DataLinkPU730UpgradeFileABusinessService", Type = typeof(IDataLinkPU730UpgradeFileABusinessService))]
    public class DataLinkPU730UpgradeFileABusinessServiceImpl :
        IDataLinkPU730UpgradeFileABusinessService
    {
        [AppResource("DataLinkPU730UpgradeFileAService")]
        public IDataLinkPU730UpgradeFileAService FileService;

        public JToken GetFile(string param)
        {
            return FileService.GetFile(param);
        }
    }
}
