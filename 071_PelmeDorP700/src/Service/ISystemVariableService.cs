using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 系统变量服务。
    /// </summary>
    public interface ISystemVariableService
    {
        /// <summary>
        /// 获取系统变量。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetVariable(string param);

        /// <summary>
        /// 获取系统变量列表。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JArray GetVariableList(string param);

        /// <summary>
        /// 添加系统变量。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        string AddVariable(JToken param);

        /// <summary>
        /// 更新系统变量。
        /// </summary>
        /// <param name="param"></param>
        void UpdateVariable(JToken param);

        /// <summary>
        /// 删除系统变量列表。
        /// </summary>
        /// <param name="param"></param>
        void DeleteVariableList(string param);
    }
}
