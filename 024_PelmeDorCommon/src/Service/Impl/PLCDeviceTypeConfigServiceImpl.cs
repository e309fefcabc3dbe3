/*
 * Routes device-type queries to the Siemens or Mitsubishi device-type service by brand, returning
 * null for any other brand.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PLCDeviceTypeConfigService", Type = typeof(IPLCDeviceTypeConfigService))]
    public class PLCDeviceTypeConfigServiceImpl : IPLCDeviceTypeConfigService
    {
        /// <summary>
        /// Both brand services are assigned through AppResource, not in this class.
        /// </summary>
        [AppResource("SiemensPLCDeviceTypeConfigService")]
        public ISiemensPLCDeviceTypeConfigService SiemensService;

        [AppResource("MitsubishiPLCDeviceTypeConfigService")]
        public IMitsubishiPLCDeviceTypeConfigService MitsubishiService;

        /// <summary>
        /// Here the brand arrives as the plain string and is compared exactly with "Siemens" and
        /// "Mitsubishi".
        /// </summary>
        public JArray GetDeviceTypeList(string param)
        {
            if (param == "Siemens")
            {
                return SiemensService.GetDeviceTypeList();
            }
            else if (param == "Mitsubishi")
            {
                return MitsubishiService.GetDeviceTypeList();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reads Brand to pick the service and Name to look up. Only Name is passed on, so any
        /// other fields in param are ignored.
        /// </summary>
        public JToken GetDeviceTypeByName(JToken param)
        {
            string brand = param.Value<string>("Brand");
            string Name = param.Value<string>("Name");
            if (brand == "Siemens")
            {
                return SiemensService.GetDeviceTypeByName(Name);
            }
            else if (brand == "Mitsubishi")
            {
                return MitsubishiService.GetDeviceTypeByName(Name);
            }
            else
            {
                return null;
            }
        }
    }
}
