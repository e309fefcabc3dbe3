/*
 * Maps the /TimeZone routes GetTimeZoneList and GetTimeZoneByValue onto the same-named methods of
 * TimeZoneService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P500.Service;

namespace ValriNia.P500.Controller
{
    [AppController("/TimeZone")]
    public class TimeZoneConfigController
    {

        [AppResource("TimeZoneConfigService")]
        public ITimeZoneConfigService TimeZoneService;

        [AppUri("GetTimeZoneList")]
        public JArray GetTimeZoneList()
        {
            return TimeZoneService.GetTimeZoneList();
        }

        /// <summary>
        /// The value string from the request is forwarded as is, and the service's result returns
        /// unchanged.
        /// </summary>
        [AppUri("GetTimeZoneByValue")]
        public JToken GetTimeZoneByValue([AppParameter] string param)
        {
            return TimeZoneService.GetTimeZoneByValue(param);
        }

    }
}
