/*
 * Checks a float value given as a string by handing the raw text to the injected checker and
 * returning its bool.
 */
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ProfiNet/Argument/Float/Value")]
    public class ProfiNetFloatValueCheckController
    {
        [Mimevan.Tools.App.Local.AppResource("ProfiNetFloatValueChecker")]
        public IProfiNetFloatValueChecker ValueChecker;

        #region Public API

        /// <summary>
        /// The text is not parsed here, so any parsing rule lives entirely in the checker.
        /// </summary>
        [AppUri("Check")]
        public bool Check([AppParameter]string param)
        {
            return ValueChecker.Check(param);
        }

        #endregion
    }
}
