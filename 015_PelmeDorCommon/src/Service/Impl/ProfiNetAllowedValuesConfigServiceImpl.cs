/*
 * Expands an allowed-values spec made of space-separated single values and "a..b" ranges into a
 * JArray of strings. Tokens are split out, ranges are expanded inclusively, and the whole list is
 * sorted. The result is null whenever nothing usable remains.
 */
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetAllowedValuesConfigService", Type = typeof(IProfiNetAllowedValuesConfigService))]
    public class ProfiNetAllowedValuesConfigServiceImpl : IProfiNetAllowedValuesConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns null, never an empty array, for a null or empty param or when no values are
        /// produced.
        /// </summary>
        public JArray GetValueList(string param)
        {
            log.Debug("获取PROFINET可选址列表...");

            JArray result = null;

            if (string.IsNullOrEmpty(param))
            {
                goto EndGet;
            }

            List<string> rangeList = new List<string>();
            if (param.Contains(" "))
            {
                string[] rangeArray = param.Split(' ');
                foreach (string range in rangeArray)
                {
                    if (string.IsNullOrEmpty(range))
                    {
                        break;
                    }
                    rangeList.Add(range);
                }
            }
            else
            {
                rangeList.Add(param);
            }

            if (rangeList.Count < 1)
            {
                goto EndGet;
            }

            List<string> valueList = new List<string>();
            foreach (string range in rangeList)
            {
                if (string.IsNullOrEmpty(range))
                {
                    continue;
                }
                else if (range.Contains(".."))
                {
                    // "3.." or "..3" leaves one part and is skipped; extra parts are ignored, so
                    // "1..3..5" expands like "1..3". Non-numeric or out-of-int-range bounds are
                    // logged and skipped.
                    string[] numberArray = range.Split(new string[] { ".." }, StringSplitOptions.RemoveEmptyEntries);
                    if (numberArray.Length < 2)
                    {
                        continue;
                    }
                    string startNumberValue = numberArray[0];
                    string endNumberValue = numberArray[1];
                    int startNumber = 0;
                    int endNumber = 0;
                    try
                    {
                        startNumber = Int32.Parse(startNumberValue);
                        endNumber = Int32.Parse(endNumberValue);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法将字符串转化为数字");
                        continue;
                    }
                    // Inclusive expansion: "1..3" gives "1", "2", "3", and a start above the end
                    // gives nothing. A long counter lets an end of int.MaxValue terminate.
                    for (long i = startNumber; i <= endNumber; i++)
                    {
                        valueList.Add(i.ToString());
                    }
                }
                else
                {
                    // Single tokens are kept as text and are not checked to be numeric.
                    valueList.Add(range);
                }
            }

            if (valueList.Count < 1)
            {
                goto EndGet;
            }

            // numberValue2 - numberValue1 sorts in descending numeric order, e.g. "1 5 3" becomes
            // "5", "3", "1".
            valueList.Sort((value1, value2) =>
            {
                int result_ = 0;

                int numberValue1 = 0;
                int numberValue2 = 0;
                try
                {
                    numberValue1 = Int32.Parse(value1);
                    numberValue2 = Int32.Parse(value2);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                }
                result_ = numberValue2 - numberValue1;

                return result_;
            });

            result = JArray.FromObject(valueList);

        EndGet:
            log.Debug("获取完成");
            // Maps an empty array to null as well, so callers only test for null or use Count.
            return result != null && result.Count > 0 ? result : null;
        }
    }
}
