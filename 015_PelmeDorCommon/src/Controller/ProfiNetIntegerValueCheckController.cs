/*
 * Checks an integer value given as a string by passing the raw text to the injected checker and
 * returning its bool.
 */
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ProfiNet/Argument/Integer/Value")]
    public class ProfiNetIntegerValueCheckController
    {
        [Mimevan.Tools.App.Local.AppResource("ProfiNetIntegerValueChecker")]
        public IProfiNetIntegerValueChecker ValueChecker;

        #region Public API

        /// <summary>
        /// Uses the same method name "Check" as the float and string checkers; only the controller
        /// path separates them.
        /// </summary>
        [AppUri("Check")]
        public bool Check([AppParameter]string param)
        {
            return ValueChecker.Check(param);
        }

        #endregion
    }
}
