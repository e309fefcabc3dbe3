/*
 * Passes GetFile straight to the upgrade-file service in FileService, the resource named in its
 * AppResource attribute; if that field is unset, the call throws NullReferenceException.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Service.Impl
{
    [AppService(Name = "DataLinkCI610UpgradeFileABusinessService", Type = typeof(IDataLinkCI610UpgradeFileABusinessService))]
    public class DataLinkCI610UpgradeFileABusinessServiceImpl :
        IDataLinkCI610UpgradeFileABusinessService
    {
        [AppResource("DataLinkCI610UpgradeFileAService")]
        public IDataLinkCI610UpgradeFileAService FileService;

        public JToken GetFile(string param)
        {
            return FileService.GetFile(param);
        }
    }
}
