/*
 * Keeps the free PROFINET module positions whose Name also appears among the Name values of the
 * allowed slots, and returns deep copies so both input arrays stay as they are. Names are compared
 * with ordinal, case-sensitive string equality, and an entry with a missing or empty Name on
 * either side never matches. A null or empty input, or no match at all, gives null instead of an
 * empty array.
 */
using NLog;
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetModulePositionFilter", Type = typeof(IProfiNetModulePositionFilter))]
    public class ProfiNetModulePositionFilterImpl : IProfiNetModulePositionFilter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The nested scan makes positions × slots comparisons, and a position is added once per
        /// matching slot. With positions [A, B] and slots [B, B], the result holds two copies of B.
        /// The output follows the order of positionJArray.
        /// </summary>
        public JArray FilterFreePositionList(JArray positionJArray, JArray slotJArray)
        {
            log.Debug("过滤可用的PROFINET模块位置列表...");

            JArray freePositionJArray = null;

            // The empty branches leave freePositionJArray null, so each of the four guard failures
            // falls through to the null return.
            if (null == positionJArray)
            {

            }
            else
            {
                if (positionJArray.Count < 1)
                {

                }
                else
                {
                    if (null == slotJArray)
                    {

                    }
                    else
                    {
                        if (slotJArray.Count < 1)
                        {

                        }
                        else
                        {
                            // Created only once both inputs are non-empty, and it can still end
                            // empty if no name matches.
                            freePositionJArray = new JArray();
                            foreach (JToken positionJToken in positionJArray)
                            {
                                string positionName = positionJToken.Value<string>("Name");
                                // A position without a name can never match, so it is dropped
                                // without scanning the slots.
                                if (string.IsNullOrEmpty(positionName))
                                {
                                }
                                else
                                {
                                    foreach (JToken slotJToken in slotJArray)
                                    {
                                        string slotName = slotJToken.Value<string>("Name");

                                        if (string.IsNullOrEmpty(slotName))
                                        {
                                        }
                                        else
                                        {
                                            if (positionName == slotName)
                                            {
                                                // A deep copy, so later edits to the returned list
                                                // do not reach the caller's positionJArray.
                                                JToken jToken = positionJToken.DeepClone();
                                                freePositionJArray.Add(jToken);
                                                
                                            }
                                        }
                                    }
                                }
                            }


                        }
                    }
                }
            }

            log.Debug("过滤完成");
            // An empty result is turned into null, so null covers both missing input and no match.
            if (null != freePositionJArray && freePositionJArray.Count > 0)
            {
                return freePositionJArray;
            }


            return null;
        }
    }
}
