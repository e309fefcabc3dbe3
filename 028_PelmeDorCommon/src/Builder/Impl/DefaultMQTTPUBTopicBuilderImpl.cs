/*
 * Builds the list of MQTT publish topics for a device. GetTopicList reads ParentId and
 * ArgumentList from the request, asks the bus for the stored topic rows, and passes each row with
 * the shared argument list to GetTopic. GetTopic fills the URL placeholders and then makes four
 * bus requests in a fixed order: the memory group for the topic, the address form of that group's
 * start index, the group's used size, and the address form of that size. Each request needs a
 * value from the one before it. A null result at any checked step makes GetTopic return null, and
 * GetTopicList then leaves that topic out.
 */
using System;
using System.Text;
using System.Collections.Generic;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Builder;

namespace PelmeDor.Common.Builder.Impl
{
    [AppServiceAttribute(Name = "DefaultMQTTPUBTopicBuilder", Type = typeof(IDefaultMQTTPUBTopicBuilder))]
    public class DefaultMQTTPUBTopicBuilderImpl : IDefaultMQTTPUBTopicBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Bus client used for every lookup in this class: the topic query in GetTopicList and the
        /// four requests in GetTopic.
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// Supplies the variables stored under a memory group id; GetTopic attaches them to the
        /// topic as VariableList.
        /// </summary>
        [AppResource("DefaultMQTTVariableBuilder")]
        public IDefaultMQTTVariableBuilder VariableBuilder;

        /// <summary>
        /// 获取默认MQTT发布主题列表
        /// </summary>
        /// <param name="param">默认MQTT发布主题变量</param>
        /// <returns>默认MQTT发布主题列表</returns>
        public JArray GetTopicList(JToken param)
        {
            log.Debug("获取默认MQTT发布主题列表...");
            JArray mqttTopicJArray = null;
            // ParentId is sent as the device id for the topic query; if it is missing, the request
            // is made with null.
            string deviceId = param.Value<string>("ParentId");
            // The as cast gives null when ArgumentList is absent or is not an array. An empty
            // array is also left as null, so GetTopic does no placeholder substitution in either
            // case.
            JArray argumentJArray = param["ArgumentList"] as JArray;
            List<string> argumentList = null;
            if (argumentJArray != null && argumentJArray.Count > 0)
            {
                argumentList = argumentJArray.ToObject<List<string>>();
            }

            log.Debug("调用数据库模块获取默认MQTT发布主题列表");
            JArray topicJArray = null;
            // The callbacks only store the result in the captured local, which is read right after
            // Request(). If the Error callback runs instead, topicJArray stays null and the method
            // returns null.
            ServerClient
                .CreateRequest("/MQTT/Default/PUB/GetTopicList", deviceId)
                .Success(delegate (object topicListObject)
                {
                    log.Debug("数据库模块成功获取默认MQTT发布主题列表");
                    topicJArray = topicListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取默认MQTT发布主题列表");
                })
                .Request();
            if (topicJArray != null && topicJArray.Count > 0)
            {
                mqttTopicJArray = new JArray();
                JToken mqttTopicJToken;
                foreach (JToken topicJToken in topicJArray)
                {
                    // Topics for which GetTopic returns null are dropped, so the result can hold
                    // fewer entries than the query returned.
                    mqttTopicJToken = GetTopic(topicJToken, argumentList);
                    if(mqttTopicJToken != null)
                    {
                        mqttTopicJArray.Add(mqttTopicJToken);
                    }
                }
            }

            log.Debug("获取完成");
            // An empty result is returned as null, never as an empty array, so one null check
            // covers both "no topics" and "every topic failed".
            return (mqttTopicJArray != null && mqttTopicJArray.Count > 0) ? mqttTopicJArray : null;
        }

        /// <summary>
        /// 获取默认MQTT发布主题
        /// </summary>
        /// <param name="topicJToken">默认MQTT发布主题</param>
        /// <param name="argumentList">主题URL参数列表</param>
        /// <returns>默认MQTT发布主题</returns>
        public JToken GetTopic(JToken topicJToken, List<string> argumentList)
        {
            log.Debug("获取默认MQTT发布主题...");
            JToken mqttTopicJToken = null;
            string topicId = topicJToken.Value<string>("Id");
            string url = topicJToken.Value<string>("Url");
            // Placeholders are numbered by position. With Url "dev/{0}/out/{1}" and arguments
            // ["A","B"], the loop replaces "{0}" and then "{1}", giving "dev/A/out/B". Because
            // replacement runs in index order, an argument value that itself contains a later
            // placeholder such as "{1}" is replaced again on a later pass.
            if (!string.IsNullOrEmpty(url) && argumentList != null && argumentList.Count > 0)
            {
                for (int argumentIndex = 0; argumentIndex < argumentList.Count; ++argumentIndex)
                {
                    StringBuilder replaceStrBuilder = new StringBuilder("{");
                    replaceStrBuilder.Append(argumentIndex.ToString());
                    replaceStrBuilder.Append("}");
                    string replaceStr = replaceStrBuilder.ToString();
                    string valueStr = argumentList[argumentIndex];
                    url = url.Replace(replaceStr, valueStr);
                }
            }

            log.Debug("调用内存管理模块获取默认MQTT发布主题的内存分组");
            JToken mBlockJToken = null;
            // The lookup key identifies the memory group by the topic's Id within storage area M3
            // and category MQTTTopic.
            JObject mBlockJObject = new JObject();
            mBlockJObject["DataId"] = topicId;
            mBlockJObject["StorageArea"] = "M3";
            mBlockJObject["Category"] = "MQTTTopic";
            ServerClient
                .CreateRequest("/TMMM/GetGroupByKey", mBlockJObject)
                .Success(delegate (object mBlockObject)
                {
                    log.Debug("内存管理模块成功获取默认MQTT发布主题的内存分组");
                    mBlockJToken = mBlockObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取默认MQTT发布主题的内存分组");
                })
                .Request();
            // Without a group, mqttTopicJToken stays null and the URL worked out above is
            // discarded.
            if (mBlockJToken == null)
            {
                log.Error("无法获取默认MQTT发布主题的内存分组");
            }
            else
            {
                // The group Id keys both the used-size query and the variable list. StartIndex is
                // turned into an address by the next request.
                string mBlockId = mBlockJToken.Value<string>("Id");
                int mBlockStartIndex = mBlockJToken.Value<int>("StartIndex");
                int mqttTopicAddress = 0;
                int mqttTopicByteCount = 0;
                log.Debug("调用全局变量模块获取默认MQTT发布主题的内存分组的起始地址");
                JToken addressJToken = null;
                ServerClient
                    .CreateRequest("/CALVOMEX/GenerateAddress", mBlockStartIndex)
                    .Success(delegate (object addressObject)
                    {
                        log.Debug("全局变量模块成功获取默认MQTT发布主题的内存分组的起始地址");
                        addressJToken = addressObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "全局变量模块未能成功获取默认MQTT发布主题的内存分组的起始地址");
                    })
                    .Request();
                if (addressJToken == null)
                {
                    log.Error("无法获取默认MQTT发布主题的内存分组的起始地址");
                }
                else
                {
                    // The AddrOffset of the converted start index becomes the topic's AddrOffset.
                    mqttTopicAddress = addressJToken.Value<int>("AddrOffset");
                    log.Debug("调用全局变量管理模块获取默认MQTT发布主题的内存分组的已使用容量");
                    int usedSize = 0;
                    ServerClient
                        .CreateRequest("/TMMM/Group/GetUsedSize", mBlockId)
                        .Success(delegate (object usedSizeObject)
                        {
                            log.Debug("全局变量管理模块成功获取默认MQTT发布主题的内存分组的已使用容量");
                            // The cast requires the result to be a boxed int. If this request
                            // fails, usedSize stays 0 and the conversion below still runs with 0.
                            usedSize = (int)usedSizeObject;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "全局变量管理模块未能成功获取默认MQTT发布主题的内存分组的已使用容量");
                        })
                        .Request();
                    log.Debug("调用全局变量模块获取默认MQTT发布主题的内存分组的使用量");
                    JToken usedSizeJToken = null;
                    // The used size is converted the same way as the start index, which splits it
                    // into a byte part (AddrOffset) and a bit part (BitOffset).
                    ServerClient
                        .CreateRequest("/CALVOMEX/GenerateAddress", usedSize)
                        .Success(delegate (object usedSizeObject)
                        {
                            log.Debug("全局变量模块成功获取默认MQTT发布主题的内存分组的使用量");
                            usedSizeJToken = usedSizeObject as JToken;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "全局变量模块未能成功获取默认MQTT发布主题的内存分组的使用量");
                        })
                        .Request();
                    if (usedSizeJToken == null) 
                    {
                        log.Error("无法获取默认MQTT发布主题的内存分组的使用量");
                    }
                    else
                    {
                        // A partly used byte counts as a whole byte. AddrOffset 3 with BitOffset 5
                        // gives ByteCount 4, while BitOffset 0 keeps it at 3.
                        mqttTopicByteCount = usedSizeJToken.Value<int>("AddrOffset");
                        int usedSizeBit = usedSizeJToken.Value<int>("BitOffset");
                        if(usedSizeBit > 0)
                        {
                            mqttTopicByteCount++;
                        }

                        // Cloning keeps the caller's topic row unchanged; only the copy gets the
                        // resolved Url, address, byte count and variables.
                        mqttTopicJToken = topicJToken.DeepClone();
                        mqttTopicJToken["Url"] = url;
                        mqttTopicJToken["AddrOffset"] = mqttTopicAddress;
                        mqttTopicJToken["ByteCount"] = mqttTopicByteCount;
                        JArray variableJArray = VariableBuilder.GetVariableList(mBlockId);
                        // Count is 0 and VariableList is omitted when the group has no variables,
                        // whether the builder returns null or an empty array. Otherwise Count
                        // equals the number of entries in VariableList.
                        if (variableJArray == null)
                        {
                            mqttTopicJToken["Count"] = 0;
                        }
                        else if (variableJArray.Count < 1)
                        {
                            mqttTopicJToken["Count"] = 0;
                        }
                        else
                        {
                            int count = variableJArray.Count;
                            mqttTopicJToken["Count"] = count;
                            mqttTopicJToken["VariableList"] = variableJArray;
                        }
                    }
                }
            }

            log.Debug("获取完成");
            return mqttTopicJToken;
        }
    }
}
