/*
 * Checks an unsigned integer range given as a JToken through the injected checker and returns its
 * string, not a bool like the other value checks.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ProfiNet/Argument/Unsigned/Integer/Range/Value")]
    public class ProfiNetUnsignedIntegerRangeValueCheckController
    {
        [Mimevan.Tools.App.Local.AppResource("ProfiNetUnsignedIntegerRangeValueChecker")]
        public IProfiNetUnsignedIntegerRangeValueChecker ValueChecker;

        #region Public API

        /// <summary>
        /// The string result is passed back as is; what it means is decided by the checker.
        /// </summary>
        [AppUri("Check")]
        public string Check([AppParameter]JToken param)
        {
            return ValueChecker.Check(param);
        }

        #endregion
    }
}
