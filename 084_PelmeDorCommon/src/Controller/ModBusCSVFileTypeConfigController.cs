/*
 * Returns the list of CSV file types for ModBus from the config service; the string parameter is
 * passed on unchanged and the JArray comes back as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ModBus/CSV")]
    public class ModBusCSVFileTypeConfigController
    {
        [AppResource("ModBusCSVFileTypeConfigService")]
        public IModBusCSVFileTypeConfigService FileTypeService;

        [AppUri("GetFileTypeList")]
        public JArray GetFileTypeList([AppParameter]string param)
        {
            return FileTypeService.GetFileTypeList(param);
        }
    }
}
