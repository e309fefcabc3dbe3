/*
 * Refreshes the stored variables of one MQTT thing model from a parameter object that holds the
 * variable lists and, optionally, the topic lists they belong to. When the system or publish topic
 * list is absent or empty, it is fetched from the server by MQTT id, and each topic is paired with
 * its global-variable group as a {Topic, GGroup} object. Each system topic then gets one
 * SystemVariableService.RefreshVariableList call and each publish topic gets one
 * VariableService.FlushVariableList call, each with the topic id, its group and the whole matching
 * variable list. All server calls go through ServerClient, and a topic whose group cannot be found
 * aborts the update with an exception.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using PelmeDor.Common.Service.Impl;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkSytavikMQTTTSLVariableService), Name = "DataLinkSytavikMQTTTSLVariableService")]
    public class DataLinkSytavikMQTTTSLVariableServiceImpl : IDataLinkSytavikMQTTTSLVariableService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Bus client used for every route call in this class, covering both the topic-list fetches
        /// and the group lookups.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Receives one RefreshVariableList call per system topic.
        /// </summary>
        [AppResource("DataLinkSytavikMQTTSystemVariableService")]
        public IDataLinkSytavikMQTTSystemVariableService SystemVariableService;

        /// <summary>
        /// Receives one FlushVariableList call per publish topic.
        /// </summary>
        [AppResource("DataLinkSytavikMQTTVariableService")]
        public IDataLinkSytavikMQTTVariableService VariableService;



        /// <summary>
        /// Keys read from param are MQTTId or ParentId, SystemVariableList, VariableList,
        /// SystemTopicList and PUBTopicList. Any list key that is missing or not an array reads as
        /// null through the as cast.
        /// </summary>
        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改创恒MQTT物模型变量列表...");
            //-1 获取传入参数
            

            string mqttId = param.Value<string>("MQTTId");
            // A null or empty MQTTId falls back to ParentId. For example, {"MQTTId": "",
            // "ParentId": "p1"} makes mqttId "p1", which then keys both topic-list fetches.
            if(mqttId==null || mqttId.Length < 1)
            {
                mqttId = param.Value<string>("ParentId");
            }

            //获取即将更新的物模型中的系统变量和普通变量列表
            JArray systemVariableJArray = param["SystemVariableList"] as JArray; //系统变量列表
            // Either variable list may be null here. Each is passed as is, and whole, to every
            // per-topic call below rather than being split by topic.
            JArray variableJArray = param["VariableList"] as JArray; //普通变量列表

            // Topic entries supplied by the caller must already have the {Topic, GGroup} shape
            // read below. GGroup may be left out, and is then looked up per topic.
            JArray systemTopicJArray = param["SystemTopicList"] as JArray;  //系统主题列表
            JArray pubTopicJArray = param["PUBTopicList"] as JArray; //发布主题列表

            #region 0 从服务端补充主题表，配置子主题，为TMV表查询服务端物模型提供便捷
            #region 0.1.1 若物模型参数中没有系统主题列表的信息，则需要查询后补充
            // Only a null or empty list triggers the fetch. A non-empty supplied list is used
            // exactly as given.
            if (systemTopicJArray == null || systemTopicJArray.Count < 1)
            {
                log.Debug("调用数据库模块获取创恒MQTT系统主题列表");
                JArray systemTopicJArray1 = null;

                // The result is read from systemTopicJArray1 right after Request(), so the Success
                // callback must have run by then. On error it stays null, and no system topic gets
                // processed.
                ServerClient.CreateRequest("/MQTT/Sytavik/System/GetTopicList", mqttId)
                    .Success(systemTopicListObject =>
                    {
                        log.Debug("数据库模块成功获取创恒MQTT系统主题列表");
                        systemTopicJArray1 = systemTopicListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取创恒MQTT系统主题列表");
                    })
                    .Request();

                //将得到的 系统主题列表 的JArray查询后，按 GGroup-Topic类型插入JArray中
                if (systemTopicJArray1 != null && systemTopicJArray1.Count > 0)
                {
                    // An empty array supplied by the caller is reused and filled; only a null list
                    // needs a new array.
                    if (systemTopicJArray == null)
                    {
                        systemTopicJArray = new JArray();
                    }

                    foreach (JToken systemTopicJToken1 in systemTopicJArray1)
                    {
                        string systemTopicId = systemTopicJToken1.Value<string>("Id");

                        log.Debug("调用全局变量管理模块获取创恒MQTT系统主题的全局变量分组");
                        JToken gGroupJToken = null;

                        ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", systemTopicId)
                            .Success(gGroupObject =>
                            {
                                log.Debug("全局变量管理模块成功获取创恒MQTT系统主题的全局变量分组");
                                gGroupJToken = gGroupObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "全局变量管理模块未能成功获取创恒MQTT系统主题的全局变量分组");
                            })
                            .Request();

                        // A topic without a group stops the whole update here, before any variable
                        // service has been called.
                        if (gGroupJToken == null)
                        {
                            throw new NullReferenceException("无法获取创恒MQTT系统主题的全局变量分组");
                        }

                        // Wrapping each topic as {Topic, GGroup} lets the loops below read the
                        // group without a second lookup.
                        JToken systemTopicSubJToken = new JObject();
                        systemTopicSubJToken["Topic"] = systemTopicJToken1.DeepClone();
                        systemTopicSubJToken["GGroup"] = gGroupJToken;
                        systemTopicJArray.Add(systemTopicSubJToken);

                    }

                }
               

            }
            #endregion
            #region 0.1.1 若物模型参数中没有发布主题列表信息，则查询后插入
            // Same fetch-and-pair steps as for system topics, using the publish-topic route.
            if (pubTopicJArray == null || pubTopicJArray.Count < 1)
            {
                log.Debug("调用数据库模块获取创恒MQTT发布主题列表");
                JArray pubTopicJArray1 = null;

                ServerClient.CreateRequest("/MQTT/Sytavik/PUB/GetTopicList", mqttId)
                    .Success(pubTopicListObject =>
                    {
                        log.Debug("数据库模块成功获取创恒MQTT发布主题列表");
                        pubTopicJArray1 = pubTopicListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取创恒MQTT发布主题列表");
                    })
                    .Request();

                //将得到的 发布主题列表 的JArray查询后，按 GGroup-Topic类型插入JArray中
                if (pubTopicJArray1 != null && pubTopicJArray1.Count > 0)
                {
                    if (pubTopicJArray == null)
                    {
                        pubTopicJArray = new JArray();
                    }

                    foreach (JToken pubTopicJToken1 in pubTopicJArray1)
                    {
                        string pubTopicId = pubTopicJToken1.Value<string>("Id");

                        log.Debug("调用全局变量管理模块获取创恒MQTT发布主题的全局变量分组");
                        JToken gGroupJToken = null;

                        ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", pubTopicId)
                            .Success(gGroupObject =>
                            {
                                log.Debug("全局变量管理模块成功获取创恒MQTT发布主题的全局变量分组");
                                gGroupJToken = gGroupObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "全局变量管理模块未能成功获取创恒MQTT发布主题的全局变量分组");
                            })
                            .Request();

                        if (gGroupJToken == null)
                        {
                            throw new NullReferenceException("无法获取创恒MQTT发布主题的全局变量分组");
                        }

                        JToken pubTopicSubJToken = new JObject();
                        pubTopicSubJToken["Topic"] = pubTopicJToken1;
                        pubTopicSubJToken["GGroup"] = gGroupJToken;
                        pubTopicJArray.Add(pubTopicSubJToken);

                    }

                }
                
            }

            #endregion
            #region 0.2.1代入systemtopic，更新systemvariablelist
            // Runs for supplied and fetched topics alike.
            if (systemTopicJArray != null && systemTopicJArray.Count > 0)
            {
                foreach (JToken systemTopicSubJToken in systemTopicJArray)
                {
                    JToken systemTopicJToken = systemTopicSubJToken["Topic"];
                    JToken gGroupJToken = systemTopicSubJToken["GGroup"];
                    string topicId = systemTopicJToken.Value<string>("Id");

                    // Only entries whose GGroup is missing reach this lookup. Fetched entries
                    // always carry one, because a missing group already threw during pairing.
                    if (gGroupJToken == null)
                    {
                        log.Debug("调用全局变量管理模块获取创恒MQTT订阅主题的全局变量分组");
                        ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", topicId)
                            .Success(gGroupObject =>
                            {
                                log.Debug("全局变量管理模块成功获取创恒MQTT订阅主题的全局变量分组");
                                gGroupJToken = gGroupObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "全局变量管理模块未能成功获取创恒MQTT订阅主题的全局变量分组");
                            })
                            .Request();

                        if (gGroupJToken == null)
                        {
                            throw new NullReferenceException("无法获取创恒MQTT订阅主题的全局变量分组");
                        }
                    }

                    // The topic id travels as ParentId and its group as ParentGGroup; the variable
                    // list is passed as a separate argument.
                    JToken updateVariableListParam = new JObject();
                    updateVariableListParam["ParentId"] = topicId;
                    updateVariableListParam["ParentGGroup"] = gGroupJToken;

                    // Called once per system topic with the same full list, so three topics mean
                    // three calls over one list.
                    SystemVariableService.RefreshVariableList(updateVariableListParam, systemVariableJArray);

                }
            }
            #endregion
            #region 0.2.2代入pubtopic，更新普通变量
            // Publish topics drive the normal variable list in the same way, through
            // FlushVariableList.
            if (pubTopicJArray != null && pubTopicJArray.Count > 0)
            {
                foreach (JToken pubTopicSubJToken in pubTopicJArray)
                {
                    JToken pubTopicJToken = pubTopicSubJToken["Topic"];
                    JToken gGroupJToken = pubTopicSubJToken["GGroup"];

                    string pubTopicId = pubTopicJToken.Value<string>("Id");

                    if (gGroupJToken == null)
                    {
                        log.Debug("调用全局变量管理模块获取创恒MQTT发布主题的全局变量分组");
                        ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", pubTopicId)
                            .Success(gGroupObject =>
                            {
                                log.Debug("全局变量管理模块成功获取创恒MQTT发布主题的全局变量分组");
                                gGroupJToken = gGroupObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "全局变量管理模块未能成功获取创恒MQTT发布主题的全局变量分组");
                            })
                            .Request();

                        if (gGroupJToken == null)
                        {
                            throw new NullReferenceException("无法获取创恒MQTT发布主题的全局变量分组");
                        }
                    }

                    JToken updateVariableListParam = new JObject();
                    updateVariableListParam["ParentId"] = pubTopicId;
                    updateVariableListParam["ParentGGroup"] = gGroupJToken;
                    // As with system topics, every publish topic receives the entire
                    // variableJArray, which may be null.
                    VariableService.FlushVariableList(updateVariableListParam, variableJArray);
                }
            }

            #endregion
            #endregion

            log.Debug("修改完成");
           
        }

        private void UpdateSystemVariabeList(JToken updateVariableListParam, JArray variableJArray)
        {
            
        }
        private void UpdateVariableList(JToken updateVariableListParam, JArray variableJArray)
        {
           
        }



    }
}
