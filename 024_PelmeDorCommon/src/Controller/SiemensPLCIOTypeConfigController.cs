/*
 * Exposes Siemens I/O-type listing, filtered by a string, and a lookup by value that takes a
 * JToken. Both forward unchanged to IOTypeService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Siemens")]
    public class SiemensPLCIOTypeConfigController
    {
        /// <summary>
        /// This class never assigns the field, so it must be non-null before use.
        /// </summary>
        [AppResource("SiemensPLCIOTypeConfigService")]
        public ISiemensPLCIOTypeConfigService IOTypeService;

        [AppUri("GetIOTypeList")]
        public JArray GetIOTypeList([AppParameter]string param)
        {
            return IOTypeService.GetIOTypeList(param);
        }

        /// <summary>
        /// The value token is passed through without inspection.
        /// </summary>
        [AppUri("GetIOTypeByValue")]
        public JToken GetIOTypeByValue([AppParameter]JToken param)
        {
            return IOTypeService.GetIOTypeByValue(param);
        }
    }
}
