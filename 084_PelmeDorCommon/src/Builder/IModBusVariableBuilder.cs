using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// ModBus变量构建器
    /// </summary>
    public interface IModBusVariableBuilder
    {
        #region Method

        /// <summary>
        /// 获取变量列表
        /// </summary>
        JArray GetVariableList(string param);

        /// <summary>
        /// 获取变量
        /// </summary>
        JToken GetVariable(JToken param);

        #endregion //Method
    }
}
