/*
 * Exposes the PLC brand list and a brand lookup by value, both delegating directly to
 * BrandService. Results pass back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC")]
    public class PLCDeviceBrandConfigController
    {
        /// <summary>
        /// Unassigned in this class. Calls throw NullReferenceException until it is set.
        /// </summary>
        [AppResource("PLCDeviceBrandConfigService")]
        public IPLCDeviceBrandConfigService BrandService;

        [AppUri("GetBrandList")]
        public JArray GetBrandList()
        {
            return BrandService.GetBrandList();
        }

        /// <summary>
        /// The value is passed as a string, with no trimming or checking.
        /// </summary>
        [AppUri("GetBrandByValue")]
        public JToken GetBrandByValue([AppParameter]string param)
        {
            return BrandService.GetBrandByValue(param);
        }
    }
}
