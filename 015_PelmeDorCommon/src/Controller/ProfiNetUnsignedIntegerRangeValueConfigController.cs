/*
 * Returns the range list the injected service builds for a JToken parameter, as a JToken rather
 * than a JArray.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// The controller path omits "Range", unlike the range check controller's path, so calls must
    /// use this exact text.
    /// </summary>
    [AppController("/Config/ProfiNet/Argument/Unsigned/Integer/Value")]
    public class ProfiNetUnsignedIntegerRangeValueConfigController
    {
        [Mimevan.Tools.App.Local.AppResource("ProfiNetUnsignedIntegerRangeValueConfigService")]
        public IProfiNetUnsignedIntegerRangeValueConfigService RangeService;

        #region Public API

        [AppUri("GetRangeList")]
        public JToken GetRangeList([AppParameter]JToken param)
        {
            return RangeService.GetRangeList(param);
        }

        #endregion
    }
}
