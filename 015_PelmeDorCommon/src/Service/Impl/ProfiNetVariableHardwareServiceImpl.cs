/*
 * Turns the GSD data items under an Id into a flat, numbered variable list. GetVariableList
 * fetches the items from the business module. An item flagged UseAsBits is replaced by its bit
 * items, fetched in a second request keyed by the item's Id, while other items are used directly.
 * Each entry is converted by GetBitVariable or GetVariable and numbered in the order it is added.
 * Null is returned when nothing is collected.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetVariableHardwareService", Type = typeof(IProfiNetVariableHardwareService))]
    public class ProfiNetVariableHardwareServiceImpl : IProfiNetVariableHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetVariableList(String param)
        {
            log.Debug("获取PROFINE变量列表...");

            JArray variableJArray = null;

            do
            {
                log.Debug("调用业务模块获取项目的GSD数据项列表");
                JArray itemJArray = null;
                // itemJArray is read right after Request(), so it holds the reply only if Success
                // ran before Request() returned and the reply was a JArray.
                ServerClient.CreateRequest("/Business/Project/GSD/Data/GetItemList", param)
                    .Success(delegate (Object itemObjectList)
                    {
                        log.Debug("业务模块成功获取项目的GSD数据项列表");
                        itemJArray = itemObjectList as JArray;
                    }).Error(delegate (Exception ex)
                    {
                        log.Error(ex, "业务模块未能成功获取项目的GSD数据项列表");
                    }).Request();

                if (itemJArray == null)
                {
                    break;
                }

                if (itemJArray.Count < 1)
                {
                    break;
                }

                variableJArray = new JArray();

                // Numbering runs across plain and bit entries alike, so items A, B with bits b0
                // and b1, and C give A=0, b0=1, b1=2 and C=3.
                int orderNumber = 0;

                foreach (JToken itemJToken in itemJArray)
                {
                    // A bit-mapped item is not added itself; only its bit items enter the list.
                    bool useAsBits = itemJToken.Value<bool>("UseAsBits");
                    if (useAsBits)
                    {
                        String bitMappingId = itemJToken.Value<String>("Id");
                        log.Debug("调用业务模块获取项目的GSD位数据项列表");
                        JArray bitItemJArray = null;
                        // The bit request is keyed by the item's own Id, and the reply is read
                        // after Request() in the same way as the item list.
                        ServerClient.CreateRequest("/Business/Project/GSD/Bit/Data/GetItemList", bitMappingId)
                            .Success(delegate (Object bitItemListObject)
                            {
                                log.Debug("业务模块成功获取项目的GSD位数据项列表");
                                bitItemJArray = bitItemListObject as JArray;
                            }).Error(delegate (Exception ex)
                            {
                                log.Error(ex, "业务模块未能成功获取项目的GSD位数据项列表");
                            }).Request();

                        // A failed or empty bit request skips only this item; the remaining items
                        // are still processed.
                        if (bitItemJArray == null)
                        {
                            continue;
                        }

                        if (bitItemJArray.Count < 1)
                        {
                            continue;
                        }

                        foreach (JToken bitItem in bitItemJArray)
                        {
                            JToken variable = GetBitVariable(bitItem);
                            if (variable == null)
                            {
                                continue;
                            }

                            // The number is assigned here and not in GetBitVariable, so it follows
                            // the order of insertion across all items.
                            variable["OrderNumber"] = orderNumber;
                            orderNumber++;

                            variableJArray.Add(variable);
                        }
                    }
                    else
                    {
                        JToken variable = GetVariable(itemJToken);
                        if (variable == null)
                        {
                            continue;
                        }

                        // Plain items share the same counter as bit items, so numbers stay
                        // consecutive over the whole list.
                        variable["OrderNumber"] = orderNumber;
                        orderNumber++;

                        variableJArray.Add(variable);
                    }
                }
            }
            while (false);

            log.Debug("获取完成");

            if (variableJArray != null && variableJArray.Count > 0)
            {
                return variableJArray;
            }

            return null;
        }

        /// <summary>
        /// Copies the item and sets Size from Length, OPC to false and Description from Name; for
        /// example, Name "Speed" with Length 2 gains Size 2 and Description "Speed".
        /// </summary>
        public JToken GetVariable(JToken param)
        {
            log.Debug("获取PROFINET变量...");

            JToken variable = param.DeepClone();

            String variableName = param.Value<String>("Name");
            int variableLength = param.Value<int>("Length");
            variable["Size"] = variableLength;
            variable["OPC"] = false;
            variable["Description"] = variableName;

            log.Debug("获取完成");

            return variable;
        }

        /// <summary>
        /// Applies the same mapping as GetVariable to a bit item: a copy with Size from Length, OPC
        /// false and Description from Name.
        /// </summary>
        public JToken GetBitVariable(JToken param)
        {
            log.Debug("获取PROFINET位变量...");

            JToken variable = param.DeepClone();

            String variableName = param.Value<String>("Name");
            int variableLength = param.Value<int>("Length");
            variable["Size"] = variableLength;
            variable["OPC"] = false;
            variable["Description"] = variableName;

            log.Debug("获取完成");

            return variable;
        }
    }
}
