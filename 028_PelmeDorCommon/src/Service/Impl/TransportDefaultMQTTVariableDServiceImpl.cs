using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// 传输层服务层D：默认MQTT变量服务实现
    /// </summary>
    [AppService(Name = "TransportDefaultMQTTVariableDService", Type = typeof(ITransportDefaultMQTTVariableDService))]
    public class TransportDefaultMQTTVariableDServiceImpl : ITransportDefaultMQTTVariableDService
    {

        #region 类成员

        /// <summary>
        /// 默认MQTT变量传输层B服务层实例
        /// </summary>
        [AppResource("TransportDefaultMQTTVariableBService")]
        public ITransportDefaultMQTTVariableBService VariableBService;

        /// <summary>
        /// 默认MQTT变量传输层C服务层实例
        /// </summary>
        [AppResource("TransportDefaultMQTTVariableCService")]
        public ITransportDefaultMQTTVariableCService VariableCService;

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
            // Entry point for a single update; all of the logic is in the B service.
            VariableBService.UpdateVariable(param);
        }

        /// <summary>
        /// 修改默认MQTT变量数组
        /// 参数格式：JSON格式的数组，元素格式：{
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
        public void UpdateVariableList(JArray param)
        {
            // Entry point for list updates; the C service loops and calls the B service for each
            // element.
            VariableCService.UpdateVariableList(param);
        }
        #endregion

    }

}
