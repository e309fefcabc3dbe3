/*
 * Narrows free PROFINET port submodule positions to those whose Name equals the Name of some
 * allowed GSD slot, using ordinal, case-sensitive string equality. Results are deep copies, so
 * neither input array is changed. Entries lacking a Name on either side are skipped. A null or
 * empty input, or no match, returns null rather than an empty array.
 */
using NLog;
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetPortSubModulePositionFilter", Type = typeof(IProfiNetPortSubModulePositionFilter))]
    public class ProfiNetPortSubModulePositionFilterImpl : IProfiNetPortSubModulePositionFilter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Every slot is compared against each position, so a position appears once per slot with
        /// the same name. Positions [X1, X2] against slots [X2] give just [X2], while slots [X2,
        /// X2] give it twice.
        /// </summary>
        public JArray FilterFreePositionList(JArray positionJArray, JArray slotJArray)
        {
            log.Debug("过滤可用的PROFINET端口子模块位置列表...");

            JArray freePositionJArray = null;

            // Each empty branch keeps freePositionJArray at null, which the final check returns.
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
                            freePositionJArray = new JArray();
                            foreach (JToken positionJToken in positionJArray)
                            {
                                string positionName = positionJToken.Value<string>("Name");
                                // A position without a name can never match and is dropped.
                                if (string.IsNullOrEmpty(positionName))
                                {
                                }
                                else
                                {
                                    foreach (JToken slotJToken in slotJArray)
                                    {
                                        string slotName = slotJToken.Value<string>("Name");

                                        // A slot without a name is skipped, so it cannot match a
                                        // position.
                                        if (string.IsNullOrEmpty(slotName))
                                        {
                                        }
                                        else
                                        {
                                            if (positionName == slotName)
                                            {
                                                // The copy keeps later changes to the returned list
                                                // away from the caller's array.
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
            // Null also covers the case where both inputs were present but no name matched.
            if (null != freePositionJArray && freePositionJArray.Count > 0)
            {
                return freePositionJArray;
            }


            return null;
        }
    }
}
