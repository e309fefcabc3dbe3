/*
 * Returns the JArray of allowed values the injected config service builds for a string parameter,
 * passing both through unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ProfiNet/Argument/Allowed")]
    public class ProfiNetAllowedValuesConfigController
    {
        /// <summary>
        /// Must be set from the named resource before any call, or GetValueList throws
        /// NullReferenceException.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("ProfiNetAllowedValuesConfigService")]
        public IProfiNetAllowedValuesConfigService ValueService;

        #region Public API

        [AppUri("GetValueList")]
        public JArray GetValueList([AppParameter]string param)
        {
            return ValueService.GetValueList(param);
        }

        #endregion
    }
}
