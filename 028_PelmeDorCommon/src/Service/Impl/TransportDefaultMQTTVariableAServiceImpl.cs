/*
 * Rebuilds the data-link side of a default MQTT variable. It first clears the existing variable
 * through the injected variable service. It then looks up the owning publish topic, allocates a
 * new memory slot through the memory helper, and registers a global variable carrying the topic's
 * group and the slot's offsets. Each step feeds the next. The do/while(false) block lets a missing
 * topic or a failed memory allocation stop the chain with a break, after the clear has already
 * happened.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// 传输层服务层A：默认MQTT变量服务实现
    /// </summary>
    [AppService(Name = "TransportDefaultMQTTVariableAService", Type = typeof(ITransportDefaultMQTTVariableAService))]
    public class TransportDefaultMQTTVariableAServiceImpl : ITransportDefaultMQTTVariableAService
    {

        #region 类成员

        /// <summary>
        /// 日志器实例
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 默认MQTT发布主题数据链接服务层辅助器实例
        /// </summary>
        [AppResource("DataLinkDefaultMQTTPUBTopicHelper")]
        public IDataLinkDefaultMQTTPUBTopicHelper TopicHelper;

        /// <summary>
        /// 默认MQTT变量数据链接服务层
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableEService")]
        public IDataLinkDefaultMQTTVariableEService VariableService;

        /// <summary>
        /// 默认MQTT变量数据链接服务层内存辅助器实例
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableMemoryHelper")]
        public IDataLinkDefaultMQTTVariableMemoryHelper MemoryHelper;

        /// <summary>
        /// 默认MQTT变量数据链接服务层全局变量管理模块辅助器实例
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableCALVOMEXHelper")]
        public IDataLinkDefaultMQTTVariableCALVOMEXHelper CALVOMEXHelper;

        #endregion

        #region 类方法

        /// <summary>
        /// 修改默认MQTT变量
        /// 参数格式：JSON格式：{
        ///     Id: 数据ID,
        ///     ParentId: 父ID,
        ///     Name: 变量名称,
        ///     DataType: 数据类型（Bool、Int16、UInt16、Int32、UInt32、Int64、UInt64、Float32、Float64）并按此类型存取,
        ///     OPC: 绑定OPC,
        ///     Description: 描述
        /// }
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改默认MQTT变量...");

            // 清空已有变量
            VariableService.ClearVariable(param);

            // The variable's ParentId is the publish topic ID; the block and group IDs used below
            // come from that topic, not from param.
            string dataId = param.Value<string>("Id"); // 数据ID
            string topicId = param.Value<string>("ParentId"); // 父ID，其实就是默认MQTT发布主题ID
            string name = param.Value<string>("Name"); // 变量名称
            string dataType = param.Value<string>("DataType"); // 数据类型
            bool opc = param.Value<bool>("OPC"); // 绑定OPC
            string description = param.Value<string>("Description"); // 描述

            do
            {
                // If this returns null, the method stops after the clear, leaving the variable
                // with neither a memory nor a global entry.
                JToken topicJToken = TopicHelper.GetTopic(topicId); // 默认MPTT发布主题

                // 无法获取指定的发布主题
                if (topicJToken == null)
                {
                    log.Error("无法获取需要修改的默认MQTT变量的默认MQTT发布主题");
                    break;
                }

                // The topic links the variable to both modules: BlockId becomes the memory
                // variable's parent, while GroupId and GroupName go to the global variable.
                string blockId = topicJToken.Value<string>("BlockId"); // 模块ID
                string groupId = topicJToken.Value<string>("GroupId"); // 全局分组ID
                string groupName = topicJToken.Value<string>("GroupName"); // 全局分组名称

                /*------------------------------修改内存变量------------------------------*/

                log.Debug("添加默认MQTT变量的内存变量");

                // Only DataId, ParentId and DataType go to the memory helper; name, OPC and
                // description matter only for the global variable.
                JToken memoryParamObject = new JObject(); // 参数：添加默认MQTT变量的内存变量

                memoryParamObject["DataId"] = dataId; // 数据ID
                memoryParamObject["ParentId"] = blockId; // 父ID，其实就是默认MQTT模块ID
                memoryParamObject["DataType"] = dataType; // 数据类型

                // 添加默认MQTT变量
                JToken memoryJToken = MemoryHelper.AddVariable(memoryParamObject);

                // 无法添加内存变量
                if (memoryJToken == null)
                {
                    // Without a memory slot there are no offsets to give the global variable, so
                    // none is created.
                    log.Error("无法添加默认MQTT变量的内存变量");
                    break; // 退出
                }

                // Value<int> gives 0 for a missing key, which would place the global variable at
                // offset 0.
                int addrOffest = memoryJToken.Value<int>("AddrOffset"); // 地址偏移
                int bitOffest = memoryJToken.Value<int>("BitOffset"); // 位偏移

                /*------------------------------修改全局变量------------------------------*/

                log.Debug("添加默认MQTT变量的全局变量");

                // Combines three sources: data ID, name, type, OPC and description from param,
                // group from the topic, and offsets from the new memory slot.
                JToken calvomexParamObject = new JObject(); // 参数：添加默认MQTT变量的全局变量

                calvomexParamObject["DataId"] = dataId; // 数据ID
                calvomexParamObject["GroupId"] = groupId; // 全局分组ID
                calvomexParamObject["GroupName"] = groupName; // 全局分组名称
                calvomexParamObject["Name"] = name; // 变量名称
                calvomexParamObject["DataType"] = dataType; // 数据类型
                calvomexParamObject["AddrOffset"] = addrOffest; // 地址偏移
                calvomexParamObject["BitOffset"] = bitOffest; // 位偏移
                calvomexParamObject["OPC"] = opc; // 绑定OPC
                calvomexParamObject["Description"] = description; // 描述

                // 添加默认MQTT变量的全局变量
                CALVOMEXHelper.AddVariable(calvomexParamObject);
            } while (false);

            // Logged even when a break skipped later steps, so this line does not mean the update
            // succeeded.
            log.Debug("修改完成");
        }
        #endregion

    }

}
