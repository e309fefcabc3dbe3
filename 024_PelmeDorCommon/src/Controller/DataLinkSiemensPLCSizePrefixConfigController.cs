/*
 * Serves Siemens DataLink size-prefix lookups under /Config/PLC/Siemens/DataLink. Each method
 * forwards to SizePrefixService and returns its value untouched, with no validation or exception
 * handling.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Siemens/DataLink")]
    public class DataLinkSiemensPLCSizePrefixConfigController
    {
        /// <summary>
        /// Never assigned here, so it must be set before any call, or that call throws
        /// NullReferenceException.
        /// </summary>
        [AppResource("DataLinkSiemensPLCSizePrefixConfigService")]
        public IDataLinkSiemensPLCSizePrefixConfigService SizePrefixService;

        /// <summary>
        /// Needs no argument, whereas GetSizePrefixList passes a string through.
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
