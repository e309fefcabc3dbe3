/*
 * Serves Mitsubishi DataLink size-prefix lookups under the same path as the data-type controller.
 * Each method forwards to SizePrefixService and returns its result unchanged, with no validation
 * or error handling.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Mitsubishi/DataLink")]
    public class DataLinkMitsubishiPLCSizePrefixConfigController
    {
        /// <summary>
        /// Public and not assigned here. It must be set before use, or each call throws
        /// NullReferenceException.
        /// </summary>
        [AppResource("DataLinkMitsubishiPLCSizePrefixConfigService")]
        public IDataLinkMitsubishiPLCSizePrefixConfigService SizePrefixService;

        /// <summary>
        /// Takes no argument, unlike GetSizePrefixList, which passes a string filter through.
        /// </summary>
        [AppUri("GetAllSizePrefixList")]
        public JArray GetAllSizePrefixList()
        {
            return SizePrefixService.GetAllSizePrefixList();
        }

        [AppUri("GetSizePrefixList")]
        public JArray GetSizePrefixList([AppParameter]string param)
        {
            return SizePrefixService.GetSizePrefixList(param);
        }

        [AppUri("GetSizePrefix")]
        public JToken GetSizePrefix([AppParameter]JToken param)
        {
            return SizePrefixService.GetSizePrefix(param);
        }
    }
}
