/*
 * Edits one default MQTT variable end to end. It shows a translated progress message, fetches the
 * stored variable to learn its old data type, and writes the new fields to the database module. It
 * then picks a follow-up by comparing types. An unchanged type only updates the global variable's
 * display fields through the CALVOMEX helper. A changed type hands the variable, with its stored
 * ParentId, to transport service A to rebuild its memory and global entries. A failed fetch stops
 * everything after the message.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// 传输层服务层B：默认MQTT变量服务实现
    /// </summary>
    [AppService(Name = "TransportDefaultMQTTVariableBService", Type = typeof(ITransportDefaultMQTTVariableBService))]
    public class TransportDefaultMQTTVariableBServiceImpl : ITransportDefaultMQTTVariableBService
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
        /// 语言辅助器实例
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 日志收集器界面实例
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        /// <summary>
        /// 默认MQTT变量传输层服务层全局变量管理模块辅助器实例
        /// </summary>
        [AppResource("TransportDefaultMQTTVariableCALVOMEXHelper")]
        public ITransportDefaultMQTTVariableCALVOMEXHelper CALVOMEXHelper;

        /// <summary>
        /// 默认MQTT变量传输层A服务层实例
        /// </summary>
        [AppResource("TransportDefaultMQTTVariableAService")]
        public ITransportDefaultMQTTVariableAService VariableService;

        #endregion

        #region 类方法

        /// <summary>
        /// 修改默认MQTT变量
        /// 参数格式：JSON格式：{
        ///     Id: 默认MQTT变量ID,
        ///     Name: 变量名,
        ///     DataType: 数据类型（Bool、Int16、UInt16、Int32、UInt32、Int64、UInt64、Float32、Float64）并按此类型存取,
        ///     IOType: IO类型,
        ///     OPC: 绑定OPC,
        ///     Description: 描述
        /// }
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改默认MQTT变量...");

            do
            {
                // The translated text is used below as a format string, with the variable name as
                // argument {0}.
                string updateString = LanguageHelper.Translate("${MQTT.Default.Component.UpdateVariable}"); // 修改默认MQTT变量

                string id = param.Value<string>("Id"); // 默认MQTT变量ID
                string name = param.Value<string>("Name"); // 变量名
                string dataType = param.Value<string>("DataType"); // 数据类型
                string ioType = param.Value<string>("IOType"); // IO类型
                bool opc = param.Value<bool>("OPC"); // 绑定OPC
                string description = param.Value<string>("Description"); // 描述

                // string.Format throws if the translated text uses a placeholder index above 0,
                // since only one argument is given.
                string updateMessage = string.Format(updateString, name); // 将变量名带入消息
                LoggerGUI.ShowMessage(updateMessage);

                /*------------------------------修改数据库变量------------------------------*/

                // 调用数据库模块，获取需要修改的变量存储变量的旧的数据类型

                log.Debug("调用数据库模块获取需要修改的MQTT默认变量");

                // Stays null unless the Success callback assigns a JToken; it is read right after
                // Request() returns.
                JToken oldVariableJToken = null; // 获取需要修改的默认MQTT变量

                ServerClient.CreateRequest("/MQTT/Default/GetVariable", id)
                .Success(oldVariableObject =>
                {
                    log.Debug("数据库模块成功获取需要修改的默认MQTT变量");
                    oldVariableJToken = oldVariableObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要修改的默认MQTT变量");
                })
                .Request();

                // 无法获取指定的数据变量
                if (oldVariableJToken == null)
                {
                    log.Error("无法获取需要修改的默认MQTT变量");
                    // The break also skips the database update, so nothing is changed when the old
                    // record cannot be read.
                    break;
                }

                // The old type must be read here, before the update below overwrites the stored
                // record.
                string oldDataType = oldVariableJToken.Value<string>("DataType"); // 旧的数据类型

                // 调用数据库模块，修改变量存储变量，需要同步等待返回修改状态
                log.Debug("调用数据库模块修改默认MQTT变量");

                // Built from the extracted fields so only these six keys reach the database
                // module.
                JToken dbParamObject = new JObject(); // 参数：修改默认MQTT变量

                dbParamObject["Id"] = id; // 默认MQTT变量ID
                dbParamObject["Name"] = name; // 变量名
                dbParamObject["DataType"] = dataType; // 数据类型
                dbParamObject["IOType"] = ioType; // IO类型
                dbParamObject["OPC"] = opc; // 绑定OPC
                dbParamObject["Description"] = description; // 描述

                ServerClient.CreateRequest("/MQTT/Default/UpdateVariable", dbParamObject)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改默认MQTT变量");
                })
                .Error(ex =>
                {
                    // A failed database update is only logged; the global side below is still
                    // updated.
                    log.Error(ex, "数据库模块未能成功修改默认MQTT变量");
                })
                .Request();

                /*------------------------------修改全局变量------------------------------*/

                // 如果数据类型没有修改，不改变数据链接层，通过全局变量管理模块更新变量展示内容
                if (oldDataType == dataType)
                {
                    log.Debug("修改默认MQTT变量的全局变量");

                    // Only name, OPC and description are changed here; the data type, offsets and
                    // group of the global variable stay as they are.
                    JToken calvomexParamObject = new JObject(); // 参数：修改默认MQTT变量的全局变量

                    calvomexParamObject["DataId"] = id; // 默认MQTT变量ID
                    calvomexParamObject["Name"] = name; // 变量名称
                    calvomexParamObject["OPC"] = opc; // 绑定OPC
                    calvomexParamObject["Description"] = description; // 描述

                    // 修改默认MQTT变量的全局变量
                    CALVOMEXHelper.UpdateVariable(calvomexParamObject);
                }
                // 否则，需要更新数据链接层
                else
                {
                    // param carries no ParentId, so it is taken from the stored record; service A
                    // treats it as the publish topic ID.
                    string parentId = oldVariableJToken.Value<string>("ParentId");  // 需要修改的变量的存储主题ID

                    // The clone leaves dbParamObject untouched while ParentId is added; service A
                    // reads Id, ParentId, Name, DataType, OPC and Description from it.
                    JToken variableJToken = dbParamObject.DeepClone();
                    variableJToken["ParentId"] = parentId;

                    VariableService.UpdateVariable(variableJToken);
                }
            } while (false);
            // Logged on every path, including the early break.
            log.Debug("修改完成");
        }
        #endregion

    }

}
