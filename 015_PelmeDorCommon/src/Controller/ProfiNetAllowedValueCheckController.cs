/*
 * Answers whether a value given as a JToken is allowed by passing it to the injected checker and
 * returning its bool unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ProfiNet/Argument/Value")]
    public class ProfiNetAllowedValueCheckController
    {
        [Mimevan.Tools.App.Local.AppResource("ProfiNetAllowedValueChecker")]
        public IProfiNetAllowedValueChecker ValueChecker;

        #region Public API

        /// <summary>
        /// No checking happens here; the whole decision belongs to the checker.
        /// </summary>
        [AppUri("IsAllowed")]
        public bool IsAllowed([AppParameter]JToken param)
        {
            return ValueChecker.IsAllowed(param);
        }

        #endregion
    }
}
