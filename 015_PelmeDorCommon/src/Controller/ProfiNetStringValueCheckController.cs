/*
 * Checks a string value by handing it to the injected checker and returning the checker's bool
 * unchanged.
 */
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ProfiNet/Argument/String/Value")]
    public class ProfiNetStringValueCheckController
    {
        /// <summary>
        /// Never assigned here; a null field at call time makes Check throw NullReferenceException.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("ProfiNetStringValueChecker")]
        public IProfiNetStringValueChecker ValueChecker;

        #region Public API

        [AppUri("Check")]
        public bool Check([AppParameter]string param)
        {
            return ValueChecker.Check(param);
        }

        #endregion
    }
}
