/*
 * Accepts a non-empty string written as a decimal number: an optional sign, digits, an optional
 * fraction and an optional exponent.
 */
using NLog;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetFloatValueChecker", Type = typeof(IProfiNetFloatValueChecker))]
    public class ProfiNetFloatValueCheckerImpl : IProfiNetFloatValueChecker
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public bool Check(string param)
        {
            log.Debug("检查PROFINET参数的值是否合法...");

            bool result = false;

            string value = param;

            if (string.IsNullOrEmpty(value))
            {
                goto EndCheck;
            }

            // "12", "-3.5", "+1e10" and "2.5E-3" pass. ".5", "1." and "1,5" fail, because digits
            // are required before the dot and after it.
            Regex regex = new Regex(@"^[+-]?\d+(\.\d+)?([eE][+-]?\d+)?$");
            if (!regex.IsMatch(value))
            {
                goto EndCheck;
            }
            if (value == "+")
            {
                goto EndCheck;
            }
            if (value == "-")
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
