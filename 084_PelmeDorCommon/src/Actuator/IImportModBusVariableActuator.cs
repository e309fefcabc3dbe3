using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 导入变量的执行器接口
    /// </summary>
    public interface IImportModBusVariableActuator
    {
        #region Method

        /// <summary>
        /// 导入变量列表
        /// </summary>
        JArray ImportVariableList(JToken param);

        #endregion
    }
}
