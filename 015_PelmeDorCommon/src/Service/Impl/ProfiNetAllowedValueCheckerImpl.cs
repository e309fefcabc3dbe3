/*
 * Decides whether a parameter value is one of the values its AllowedValues spec describes. The
 * spec is expanded by ProfiNetAllowedValuesConfigService, and the value is then compared as a
 * string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetAllowedValueChecker", Type = typeof(IProfiNetAllowedValueChecker))]
    public class ProfiNetAllowedValueCheckerImpl : IProfiNetAllowedValueChecker
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ProfiNetAllowedValuesConfigService")]
        public IProfiNetAllowedValuesConfigService ValueService;

        /// <summary>
        /// param carries Value and AllowedValues; the result is false unless one of the branches
        /// below sets it.
        /// </summary>
        public bool IsAllowed(JToken param)
        {
            log.Debug("检查PROFINET参数的是否合法...");

            bool result = false;

            string value = param.Value<string>("Value");
            string allowedValue = param.Value<string>("AllowedValues");
            JArray allowedValueList = ValueService.GetValueList(allowedValue);

            // With no expanded list (empty spec or nothing parsed), only a null or empty value is
            // allowed: AllowedValues "" with Value "" gives true, with Value "5" gives false.
            if (allowedValueList == null || allowedValueList.Count < 1)
            {
                if (string.IsNullOrEmpty(value))
                {
                    result = true;
                }
            }
            else
            {
                // The comparison below is an exact string match, so with a spec "1..3" a value
                // "02" is rejected even though "2" is allowed.
                var valueList = allowedValueList.ToObject<List<string>>();
                if (valueList == null)
                {
                    goto EndCheck;
                }
                if (valueList.Count < 1)
                {
                    goto EndCheck;
                }

                // A missing Value is null, and the list never contains null, so the result is
                // false.
                result = valueList.Contains(value);
            }

        EndCheck:
            log.Debug("检查完成");

            return result;
        }
    }
}
