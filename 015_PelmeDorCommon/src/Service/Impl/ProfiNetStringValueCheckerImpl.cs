/*
 * Treats any non-null, non-empty string as valid.
 */
using NLog;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetStringValueChecker", Type = typeof(IProfiNetStringValueChecker))]
    public class ProfiNetStringValueCheckerImpl : IProfiNetStringValueChecker
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Whitespace-only input such as " " is not empty, so it passes.
        /// </summary>
        public bool Check(string param)
        {
            log.Debug("检查PROFINET参数的值是否合法...");

            bool result = false;

            string value = param;

            if (string.IsNullOrEmpty(value))
            {
                goto EndCheck;
            }

            result = true;

        EndCheck:
            log.Debug("检查完成");

            return result;
        }
    }
}
