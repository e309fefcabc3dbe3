/*
 * Maps the /TimeMode routes GetTimeModeList and GetTimeModeByValue onto the same-named methods of
 * TimeModeService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P500.Service;

namespace ValriNia.P500.Controller
{
    [AppController("/TimeMode")]
    public class TimeModeConfigController
    {

        [AppResource("TimeModeConfigService")]
        public ITimeModeConfigService TimeModeService;

        [AppUri("GetTimeModeList")]
        public JArray GetTimeModeList()
        {
            return TimeModeService.GetTimeModeList();
        }

        /// <summary>
        /// The value string from the request is forwarded as is, and the service's result returns
        /// unchanged.
        /// </summary>
        [AppUri("GetTimeModeByValue")]
        public JToken GetTimeModeByValue([AppParameter] string param)
        {
            return TimeModeService.GetTimeModeByValue(param);
        }

    }
}
