/*
 * Narrows a list of candidate submodule positions to those whose Name also appears in a slot list.
 * Each position is compared with every slot, and matches are deep-cloned into a new array, so the
 * inputs are left unchanged and the result keeps the order of positionJArray. Entries with empty
 * or missing names are skipped.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET子模块位置过滤接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetSubModulePositionFilter", 
        Type = typeof(IProfiNetSubModulePositionFilter)
    )]
    public class ProfiNetSubModulePositionFilterImpl : IProfiNetSubModulePositionFilter
    {
        // 日志引用
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 过滤可用的PROFINET子模块位置列表
        /// </summary>
        /// <param name="positionJArray">可用位置列表</param>
        /// <param name="slotJArray">插槽列表</param>
        /// <returns>Json数组</returns>
        public JArray FilterFreePositionList(JArray positionJArray, JArray slotJArray)
        {
            log.Debug("过滤可用的PROFINET子模块位置列表...");
            JArray result = null;
            // Null or empty inputs skip the loop, leaving result null, and the method then returns
            // null.
            if (positionJArray != null && positionJArray.Count >= 1 && slotJArray != null && slotJArray.Count >= 1)
            {
                result = new JArray();
                string positionName, slotName;
                JToken freeToken;
                foreach (JToken positionToken in positionJArray)
                {
                    positionName = positionToken.Value<string>("Name");
                    if (string.IsNullOrEmpty(positionName))
                    {
                        continue;
                    }
                    foreach (JToken slotToken in slotJArray)
                    {
                        slotName = slotToken.Value<string>("Name");
                        if (string.IsNullOrEmpty(slotName))
                        {
                            continue;
                        }
                        // The comparison is exact and case-sensitive. A position that matches two
                        // slots of the same name is added twice, e.g. positions [A, B] and slots
                        // [B, B] give [B, B].
                        if (positionName == slotName)
                        {
                            // The clone detaches the result from positionJArray, so later edits to
                            // either one do not affect the other.
                            freeToken = positionToken.DeepClone();
                            result.Add(freeToken);
                        }
                    }
                }
            }
            log.Debug("过滤完成");
            // An empty match list is also reported as null, so callers get null both for missing
            // input and for no match.
            if (result != null && result.Count > 0)
            {
                return result;
            }
            return null;
        }
    }
}
