using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 分析将要添加的变量的执行器接口
    /// </summary>
    public interface IAnalyseAddModBusVariableActuator
    {
        #region Method

        /// <summary>
        /// 分析将要添加的变量
        /// </summary>
        /// <param name="param">将要添加的变量列表</param>
        /// <returns></returns>
        JToken AnalyseAddVariable(JToken param);

        #endregion    //Method
    }
}
