/*
 * Checks whether a string value lies inside the allowed ranges of an unsigned PROFINET data type.
 * It sends DataType and AllowedValues to the range config service, which turns them into a bit
 * width and a list of MinValue/MaxValue pairs. The value is then parsed with the unsigned type of
 * that width, and the pairs are scanned for one that contains it. The method returns the value
 * re-formatted by that type, or null when it is out of range, cannot be parsed or cannot be
 * checked.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// PROFINET无符号整数范围值检查器
    /// </summary>
    [AppService(Name = "ProfiNetUnsignedIntegerRangeValueChecker", Type = typeof(IProfiNetUnsignedIntegerRangeValueChecker))]
    public class ProfiNetUnsignedIntegerRangeValueCheckerImpl : IProfiNetUnsignedIntegerRangeValueChecker {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET无符号整数范围值配置服务
        /// </summary>
        [AppResource("ProfiNetUnsignedIntegerRangeValueConfigService")]
        public IProfiNetUnsignedIntegerRangeValueConfigService RangeService;

        /// <summary>
        /// 检查PROFINET无符号整数范围值是否合法
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>在范围内的值，不在范围内或无法检查时为空</returns>
        public string Check(JToken param) {
            log.Debug("检查PROFINET无符号整数范围值是否合法...");
            // Starts null and is set only when some range contains the parsed value.
            string validValue = null;
            string dataType = param.Value<string>("DataType");
            string allowedValues = param.Value<string>("AllowedValues");
            string paramValue = param.Value<string>("Value");
            // Without both DataType and AllowedValues no range can be built, so the value counts
            // as not checkable and null is returned.
            if (!string.IsNullOrEmpty(dataType) && !string.IsNullOrEmpty(allowedValues)) {
                JToken rangeParam = new JObject();
                rangeParam["DataType"] = dataType;
                rangeParam["AllowedValues"] = allowedValues;
                JToken range = this.RangeService.GetRangeList(rangeParam);
                int rangeSize = 0;
                JArray rangeList = null;
                // A null reply from the range service leaves rangeList null, which skips every
                // width branch below.
                if (range != null) {
                    rangeSize = range.Value<int>("Size");
                    rangeList = range["RangeList"] as JArray;
                }
                if (rangeList != null && rangeList.Count > 0) {
                    // Each width uses its own unsigned type, so a value too large for it fails
                    // TryParse and yields null; for example "300" with Size 8 fails byte.TryParse.
                    if (rangeSize == 8) {
                        byte value = 0;
                        if (byte.TryParse(paramValue, out value)) {
                            bool valid = false;
                            foreach (JToken rangeJToken in rangeList) {
                                byte minValue = rangeJToken.Value<byte>("MinValue");
                                byte maxValue = rangeJToken.Value<byte>("MaxValue");
                                // Bounds are inclusive and the first matching pair ends the scan,
                                // so the order of RangeList does not matter; with pairs 1..10 and
                                // 20..20, "10" and "20" pass while "15" does not.
                                if (value < minValue) { continue; }
                                if (value > maxValue) { continue; }
                                valid = true;
                                break;
                            }
                            if (valid) {
                                // The returned string comes from the parsed number, so "007" with
                                // a matching range comes back as "7".
                                validValue = value.ToString();
                            }
                        }
                    } else if (rangeSize == 16) {
                        ushort value = 0;
                        if (ushort.TryParse(paramValue, out value)) {
                            bool valid = false;
                            foreach (JToken rangeJToken in rangeList) {
                                ushort minValue = rangeJToken.Value<ushort>("MinValue");
                                ushort maxValue = rangeJToken.Value<ushort>("MaxValue");
                                if (value < minValue) { continue; }
                                if (value > maxValue) { continue; }
                                valid = true;
                                break;
                            }
                            if (valid) {
                                validValue = value.ToString();
                            }
                        }
                    } else if (rangeSize == 32) {
                        uint value = 0;
                        if (uint.TryParse(paramValue, out value)) {
                            bool valid = false;
                            foreach (JToken rangeJToken in rangeList) {
                                uint minValue = rangeJToken.Value<uint>("MinValue");
                                uint maxValue = rangeJToken.Value<uint>("MaxValue");
                                if (value < minValue) { continue; }
                                if (value > maxValue) { continue; }
                                valid = true;
                                break;
                            }
                            if (valid) {
                                validValue = value.ToString();
                            }
                        }
                    } else if (rangeSize == 64) {
                        ulong value = 0;
                        if (ulong.TryParse(paramValue, out value)) {
                            bool valid = false;
                            foreach (JToken rangeJToken in rangeList) {
                                ulong minValue = rangeJToken.Value<ulong>("MinValue");
                                ulong maxValue = rangeJToken.Value<ulong>("MaxValue");
                                if (value < minValue) { continue; }
                                if (value > maxValue) { continue; }
                                valid = true;
                                break;
                            }
                            if (valid) {
                                validValue = value.ToString();
                            }
                        }
                    } else {
                        // Sizes other than 8, 16, 32 and 64 are only logged; validValue stays
                        // null.
                        log.Error("无法识别的数据长度: {0}", rangeSize);
                    }
                }
            }
            log.Debug("检查完成");
            return validValue;
        }
    }
}
