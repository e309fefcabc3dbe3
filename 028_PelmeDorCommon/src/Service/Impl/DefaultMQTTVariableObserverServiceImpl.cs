/*
 * Applies an edit of a default MQTT variable. It reads VariableId, Name, OPC and Description from
 * the JSON param and passes them to the injected variable observer mapper. A DefaultValue key in
 * param is not read here, so it never reaches the mapper.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 缺省MQTT变量观察器服务实现
    /// </summary>
    [AppService(Name = "DefaultMQTTVariableObserverService", Type = typeof(IDefaultMQTTVariableObserverService))]
    public class DefaultMQTTVariableObserverServiceImpl : IDefaultMQTTVariableObserverService
    {

        #region 类成员

        /// <summary>
        /// 缺省MQTT变量映射器实例
        /// </summary>
        [AppResource("DefaultMQTTVariableObserverMapper")]
        public IDefaultMQTTVariableObserverMapper VariableMapper;

        #endregion

        #region 类方法

        /// <summary>
        /// 修改默认MQTT变量
        /// 参数格式：JSON格式：{
        ///     VariableId: 变量ID,
        ///     Name: 变量名称,
        ///     OPC: 绑定OPC,
        ///     Description: 描述
        /// }
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void UpdateVariable(JToken param)
        {
            string variableId = param.Value<string>("VariableId"); // 变量ID
            string name = param.Value<string>("Name"); // 变量名称
            // Value<bool> gives false for a missing OPC key, and that false is passed on like an
            // explicit one.
            bool opc = param.Value<bool>("OPC"); // 绑定OPC
            string description = param.Value<string>("Description"); // 描述

            // Nothing is returned or checked; any exception from the mapper propagates to the
            // caller.
            VariableMapper.UpdateVariable(variableId, name, opc, description); // 修改变量
        }
        #endregion

    }
}
