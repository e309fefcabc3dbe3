/*
 * Assembles default MQTT variables from three request routes: the memory manager's variable list,
 * the database record named by each entry's DataId, and an address generated from each entry's
 * StartIndex. GetVariableList fetches the list and stamps each entry with its zero-based position
 * as OrderNumber. It then hands each entry to GetVariable, which fetches the record, adds
 * AddrOffset and BitOffset from the address reply, and copies the order number onto it. Entries
 * for which GetVariable returns null are left out, and an empty outcome is reported as null rather
 * than an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// 默认MQTT变量工厂实现类
    /// </summary>
    [AppService(Name = "DefaultMQTTVariableBuilder", Type = typeof(IDefaultMQTTVariableBuilder))]
    public class DefaultMQTTVariableBuilderImpl : IDefaultMQTTVariableBuilder
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取默认变量列表
        /// </summary>
        /// <param name="param">无参数</param>
        /// <returns>默认变量</returns>
        public JArray GetVariableList(string param)
        {
            log.Debug("获取默认MQTT变量列表...");

            JArray variableListJArray = null;

            JArray returnVariableListJArray = null;

            // The body runs once; break leaves it when the list is missing or empty, and the final
            // return turns either case into null.
            do
            {
                log.Debug("调用内存管理模块获取默认MQTT变量的内存变量列表");

                variableListJArray = null;

                ServerClient.CreateRequest("/TMMM2/GetVariableList", param)
                    .Success
                    (
                        variableListObject =>
                        {
                            log.Debug("内存管理模块成功获取默认MQTT变量的内存变量列表");

                            // The cast gives null for any reply that is not a JSON array, which is
                            // then handled the same way as a failed request.
                            variableListJArray = variableListObject as JArray;
                        }
                    )
                    .Error
                    (
                        ex =>
                        {
                            log.Error(ex, "内存管理模块未能成功获取默认MQTT变量的内存变量列表");
                        }
                    )
                    .Request();

                if (variableListJArray == null)
                {
                    break;
                }

                // An empty list ends here too, so returnVariableListJArray is never created for
                // it.
                if (variableListJArray.Count < 1)
                {
                    break;
                }

                returnVariableListJArray = new JArray();

                int orderNumber = 0;

                foreach (JToken variableJToken in variableListJArray)
                {
                    // This writes into the fetched entry itself, and GetVariable reads the value
                    // back from it. For example, three entries get 0, 1 and 2. If GetVariable
                    // returns null for the second, the result holds two variables numbered 0 and
                    // 2, so the numbers can have gaps.
                    variableJToken["OrderNumber"] = orderNumber;
                    orderNumber++;

                    // Each memory entry serves as GetVariable's parameter, which reads DataId,
                    // StartIndex and OrderNumber from it.
                    JToken returnVariableJToken = GetVariable(variableJToken);

                    if (returnVariableJToken != null)
                    {
                        returnVariableListJArray.Add(returnVariableJToken);
                    }
                }
            } while (false);

            log.Debug("获取完成");

            // Returns null both when nothing was fetched and when every entry was dropped, so
            // callers never receive an empty array.
            return returnVariableListJArray != null && returnVariableListJArray.Count > 0 ? returnVariableListJArray : null;
        }

        /// <summary>
        /// 获取默认变量
        /// </summary>
        /// <param name="param">默认变量的全局变量编号</param>
        /// <returns>默认变量</returns>
        public JToken GetVariable(JToken param)
        {
            log.Debug("获取默认MQTT变量...");

            JToken variableJToken = null;

            do
            {
                // DataId picks the database record, StartIndex is the only input to the address
                // request, and OrderNumber is carried through to the result.
                string dataId = param.Value<string>("DataId");
                int startIndex = param.Value<int>("StartIndex");
                int size = param.Value<int>("Size");
                int orderNumber = param.Value<int>("OrderNumber");

                log.Debug("调用数据库模块获取默认MQTT变量");

                variableJToken = null;

                ServerClient.CreateRequest("/MQTT/Default/GetVariable", dataId)
                    .Success
                    (
                        variableObject =>
                        {
                            log.Debug("数据库模块成功获取默认MQTT变量");

                            // A reply that is not a JToken becomes null here and makes the method
                            // return null.
                            variableJToken = variableObject as JToken;
                        }
                    )
                    .Error
                    (
                        ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取默认MQTT变量");
                        }
                    )
                    .Request();

                if (variableJToken == null)
                {
                    log.Error("无法获取默认MQTT变量");

                    break;
                }

                log.Debug("调用全局变量管理模块获取默认MQTT变量的全局变量地址");

                JToken addressJToken = null;

                // The address reply must be a JToken carrying AddrOffset and BitOffset; any other
                // reply type becomes null and ends the method.
                ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", startIndex)
                    .Success
                    (
                        addressObject =>
                        {
                            log.Debug("全局变量模块成功获取默认MQTT变量的全局变量地");

                            addressJToken = addressObject as JToken;
                        }
                    )
                    .Error
                    (
                        ex =>
                        {
                            log.Error(ex, "全局变量模块未能成功获取默认MQTT变量的全局变量地");
                        }
                    )
                    .Request();

                if (addressJToken == null)
                {
                    log.Error("无法获取MQTT变量的地址");

                    break;
                }

                // Both offsets are copied from the address reply onto the database record, so the
                // returned token carries its position next to the stored fields.
                int addrOffset = addressJToken.Value<int>("AddrOffset");
                int bitOffset = addressJToken.Value<int>("BitOffset");

                variableJToken["AddrOffset"] = addrOffset;
                variableJToken["BitOffset"] = bitOffset;

                // The caller's order number is copied onto the record so the position from
                // GetVariableList survives on the returned variable.
                variableJToken["OrderNumber"] = orderNumber;
            } while (false);

            log.Debug("获取完成");

            return variableJToken;
        }
    }
}
