/*
 * Turns a GSD AllowedValues string into numeric ranges for an unsigned data type. The string is
 * split on spaces into items such as "1..10" or "20", and each item becomes a pair of bound
 * strings. The DataType suffix then picks 8, 16, 32 or 64 bits, the bounds are parsed with the
 * matching unsigned type, and the pairs are sorted by MinValue. The result is a JObject with Size
 * and RangeList, which the unsigned range checker reads. It is null when the type is not unsigned,
 * no item yields a pair, or the width is not recognised.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// PROFINET无符号整数范围值配置服务实现
    /// </summary>
    [AppService(Name = "ProfiNetUnsignedIntegerRangeValueConfigService", Type = typeof(IProfiNetUnsignedIntegerRangeValueConfigService))]
    public class ProfiNetUnsignedIntegerRangeValueConfigServiceImpl : IProfiNetUnsignedIntegerRangeValueConfigService {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取PROFINET值范围列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>值范围列表</returns>
        public JToken GetRangeList(JToken param) {
            log.Debug("获取PROFINET值范围列表...");
            JToken range = null;
            string dataType = param.Value<string>("DataType"); // 无符号整数值类型
            string allowedValues = param.Value<string>("AllowedValues"); // GSD模块允许的值范围
            // Only types whose name starts with "Unsigned" are handled; any other DataType logs an
            // error and the method returns null.
            if (!dataType.StartsWith("Unsigned")) { log.Error("不是无符号数据类型"); } else {
                // Splitting on single spaces keeps empty items where spaces repeat; such an item
                // splits into nothing on ".." and is skipped below.
                string[] ranges = allowedValues.Split(new char[] { ' ' }); // 一组值范围
                if (ranges != null && ranges.Length > 0) {
                    JArray minAndMaxStrs = new JArray();
                    foreach (string r in ranges) {
                        // Because of RemoveEmptyEntries, "5.." and "..5" both give one part and
                        // become the single value 5, while "1..10" gives the two parts 1 and 10.
                        string[] strs = r.Split(new string[] { ".." }, StringSplitOptions.RemoveEmptyEntries); // 一个值的范围可能是大于等于最小值，小于等于最大值
                        if (strs == null) { continue; }
                        int num = strs.Length;
                        if (num < 1) { continue; }
                        // More than two parts, as in "1..2..3", stops the loop: items already
                        // collected are kept and the rest of the string is ignored.
                        if (num > 2) { log.Error("值范围解析错误，不合法的字符串: {0}", r); break; }
                        string minValueStr = strs[0];
                        // A single value such as "20" becomes the pair 20..20 by reusing it as
                        // both bounds.
                        string maxValueStr = minValueStr;
                        if (num > 1) { maxValueStr = strs[1]; }
                        JToken minAndMaxStr = new JObject();
                        minAndMaxStr["MinValueStr"] = minValueStr;
                        minAndMaxStr["MaxValueStr"] = maxValueStr;
                        minAndMaxStrs.Add(minAndMaxStr);
                    }
                    // With no usable items the method returns null before any width is chosen.
                    if (minAndMaxStrs.Count > 0) {
                        int size = 0;
                        JArray rangeList = null;
                        // The width is read from the end of DataType, so "Unsigned8" gives 8 and
                        // "Unsigned16" gives 16; testing 8 first works because none of 16, 32 or
                        // 64 ends in 8.
                        if (dataType.EndsWith("8")) {
                            size = 8;
                            // Pairs are collected in a List so they can be sorted with a comparer
                            // before becoming a JArray.
                            List<JToken> minAndMaxValues = new List<JToken>();
                            foreach (JToken minAndMaxStr in minAndMaxStrs) {
                                string minValueStr = minAndMaxStr.Value<string>("MinValueStr");
                                string maxValueStr = minAndMaxStr.Value<string>("MaxValueStr");
                                byte minValue = 0;
                                // The exact string "0" is not parsed and keeps the default 0; any
                                // other string that fails to parse or exceeds the byte range is
                                // logged and also leaves the bound at 0.
                                if (minValueStr != "0") { // 去除前置的0
                                    try {
                                        minValue = byte.Parse(minValueStr);
                                    } catch (Exception ex) { log.Error(ex, "无法将字符转化为数字"); }
                                }
                                byte maxValue = 0;
                                if (maxValueStr != "0") { // 去除前置的0
                                    try {
                                        maxValue = byte.Parse(maxValueStr);
                                    } catch (Exception ex) { log.Error(ex, "无法将字符串转化为数字"); }
                                }
                                JToken minAndMaxValue = new JObject();
                                // Bounds are stored as numbers under MinValue and MaxValue, which
                                // the checker reads back with the same width.
                                minAndMaxValue["MinValue"] = minValue;
                                minAndMaxValue["MaxValue"] = maxValue;
                                minAndMaxValues.Add(minAndMaxValue);
                            }
                            // Subtracting the first MinValue from the second sorts the pairs from
                            // largest MinValue to smallest, so 1..10 and 20..20 become 20..20 then
                            // 1..10; bytes widen to int, so the difference cannot overflow.
                            minAndMaxValues.Sort(delegate (JToken rangeJToken1, JToken rangeJToken2) {
                                byte rangeJToken1MinValue = rangeJToken1.Value<byte>("MinValue");
                                byte rangeJToken2MinValue = rangeJToken2.Value<byte>("MinValue");
                                return rangeJToken2MinValue - rangeJToken1MinValue;
                            });
                            rangeList = JArray.FromObject(minAndMaxValues);
                        } else if (dataType.EndsWith("16")) {
                            size = 16;
                            List<JToken> minAndMaxValues = new List<JToken>();
                            foreach (JToken minAndMaxStr in minAndMaxStrs) {
                                string minValueStr = minAndMaxStr.Value<string>("MinValueStr");
                                string maxValueStr = minAndMaxStr.Value<string>("MaxValueStr");
                                ushort minValue = 0;
                                // 16-bit bounds follow the same rules as the 8-bit case: "0" is
                                // kept as 0, and strings above 65535 or that cannot be parsed are
                                // logged and become 0.
                                if (minValueStr != "0") { // 去除前置的0
                                    try {
                                        minValue = ushort.Parse(minValueStr);
                                    } catch (Exception ex) { log.Error(ex, "无法将字符转化为数字"); }
                                }
                                ushort maxValue = 0;
                                if (maxValueStr != "0") { // 去除前置的0
                                    try {
                                        maxValue = ushort.Parse(maxValueStr);
                                    } catch (Exception ex) { log.Error(ex, "无法将字符串转化为数字"); }
                                }
                                JToken minAndMaxValue = new JObject();
                                minAndMaxValue["MinValue"] = minValue;
                                minAndMaxValue["MaxValue"] = maxValue;
                                minAndMaxValues.Add(minAndMaxValue);
                            }
                            // ushort values also widen to int before the subtraction, so the same
                            // largest-first order holds without overflow.
                            minAndMaxValues.Sort(delegate (JToken rangeJToken1, JToken rangeJToken2) {
                                ushort rangeJToken1MinValue = rangeJToken1.Value<ushort>("MinValue");
                                ushort rangeJToken2MinValue = rangeJToken2.Value<ushort>("MinValue");
                                return rangeJToken2MinValue - rangeJToken1MinValue;
                            });
                            rangeList = JArray.FromObject(minAndMaxValues);
                        } else if (dataType.EndsWith("32")) {
                            size = 32;
                            List<JToken> minAndMaxValues = new List<JToken>();
                            foreach (JToken minAndMaxStr in minAndMaxStrs) {
                                string minValueStr = minAndMaxStr.Value<string>("MinValueStr");
                                string maxValueStr = minAndMaxStr.Value<string>("MaxValueStr");
                                uint minValue = 0;
                                // 32-bit and 64-bit bounds follow the same parse-and-default rule,
                                // with the uint and ulong limits.
                                if (minValueStr != "0") { // 去除前置的0
                                    try {
                                        minValue = uint.Parse(minValueStr);
                                    } catch (Exception ex) { log.Error(ex, "无法将字符转化为数字"); }
                                }
                                uint maxValue = 0;
                                if (maxValueStr != "0") { // 去除前置的0
                                    try {
                                        maxValue = uint.Parse(maxValueStr);
                                    } catch (Exception ex) { log.Error(ex, "无法将字符串转化为数字"); }
                                }
                                JToken minAndMaxValue = new JObject();
                                minAndMaxValue["MinValue"] = minValue;
                                minAndMaxValue["MaxValue"] = maxValue;
                                minAndMaxValues.Add(minAndMaxValue);
                            }
                            // For 32 bits a subtraction could overflow int, so the comparer
                            // compares explicitly, returning -1 when the second MinValue is
                            // smaller, which keeps the same largest-first order.
                            minAndMaxValues.Sort(delegate (JToken rangeJToken1, JToken rangeJToken2) {
                                uint rangeJToken1MinValue = rangeJToken1.Value<uint>("MinValue");
                                uint rangeJToken2MinValue = rangeJToken2.Value<uint>("MinValue");
                                int result = 0;
                                if (rangeJToken2MinValue < rangeJToken1MinValue) {
                                    result = -1;
                                } else if (rangeJToken2MinValue > rangeJToken1MinValue) {
                                    result = 1;
                                } else { result = 0; }
                                return result;
                            });
                            rangeList = JArray.FromObject(minAndMaxValues);
                        } else if (dataType.EndsWith("64")) {
                            size = 64;
                            List<JToken> minAndMaxValues = new List<JToken>();
                            foreach (JToken minAndMaxStr in minAndMaxStrs) {
                                string minValueStr = minAndMaxStr.Value<string>("MinValueStr");
                                string maxValueStr = minAndMaxStr.Value<string>("MaxValueStr");
                                ulong minValue = 0;
                                if (minValueStr != "0") { // 去除前置的0
                                    try {
                                        minValue = ulong.Parse(minValueStr);
                                    } catch (Exception ex) { log.Error(ex, "无法将字符转化为数字"); }
                                }
                                ulong maxValue = 0;
                                if (maxValueStr != "0") { // 去除前置的0
                                    try {
                                        maxValue = ulong.Parse(maxValueStr);
                                    } catch (Exception ex) { log.Error(ex, "无法将字符串转化为数字"); }
                                }
                                JToken minAndMaxValue = new JObject();
                                minAndMaxValue["MinValue"] = minValue;
                                minAndMaxValue["MaxValue"] = maxValue;
                                minAndMaxValues.Add(minAndMaxValue);
                            }
                            // The 64-bit comparer follows the 32-bit one for the same reason.
                            minAndMaxValues.Sort(delegate (JToken rangeJToken1, JToken rangeJToken2) {
                                ulong rangeJToken1MinValue = rangeJToken1.Value<ulong>("MinValue");
                                ulong rangeJToken2MinValue = rangeJToken2.Value<ulong>("MinValue");
                                int result = 0;
                                if (rangeJToken2MinValue < rangeJToken1MinValue) {
                                    result = -1;
                                } else if (rangeJToken2MinValue > rangeJToken1MinValue) {
                                    result = 1;
                                } else { result = 0; }
                                return result;
                            });
                            rangeList = JArray.FromObject(minAndMaxValues);
                        } else {
                            // Suffixes other than 8, 16, 32 and 64 log an error and leave
                            // rangeList null, so no result is built.
                            log.Error("无法识别的数据类型: {0}", dataType);
                        }
                        // Size tells the checker which unsigned type to parse with; for
                        // "Unsigned8" and "1..10 20" the result is Size 8 with RangeList [20..20,
                        // 1..10].
                        if (rangeList != null && rangeList.Count > 0) {
                            range = new JObject();
                            range["Size"] = size;
                            range["RangeList"] = rangeList;
                        }
                    }
                }
            }
            log.Debug("获取完成");
            return range;
        }
    }
}
