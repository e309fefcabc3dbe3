/*
 * Exposes the generic PLC I/O-type list and a lookup by value. Both pass a JToken unchanged to
 * IOTypeService and return its result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC")]
    public class PLCIOTypeConfigController
    {
        /// <summary>
        /// Never assigned here, so it must be non-null before use.
        /// </summary>
        [AppResource("PLCIOTypeConfigService")]
        public IPLCIOTypeConfigService IOTypeService;

        /// <summary>
        /// The filter here is a JToken, whereas the Mitsubishi and Siemens I/O-type lists take a
        /// string.
        /// </summary>
        [AppUri("GetIOTypeList")]
        public JArray GetIOTypeList([AppParameter]JToken param)
        {
            return IOTypeService.GetIOTypeList(param);
        }

        [AppUri("GetIOTypeByValue")]
        public JToken GetIOTypeByValue([AppParameter]JToken param)
        {
            return IOTypeService.GetIOTypeByValue(param);
        }
    }
}
