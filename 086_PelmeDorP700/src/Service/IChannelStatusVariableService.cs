using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// CRUD for channel status variables.
    /// </summary>
    public interface IChannelStatusVariableService
    {
        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="param">变量JSON</param>
        /// <returns>变量ID</returns>
        string AddVariable(JToken param);

        /// <summary>
        /// 更新变量
        /// </summary>
        /// <param name="param">变量JSON</param>
        void UpdateVariable(JToken param);

        /// <summary>
        /// 根据变量ID删除变量
        /// </summary>
        /// <param name="param">变量ID</param>
        void DeleteVariable(string param);

        /// <summary>
        /// 根据父ID删除变量
        /// </summary>
        /// <param name="param">父ID</param>
        void DeleteVariableByParentId(string param);

        /// <summary>
        /// 根据变量ID获取变量
        /// </summary>
        /// <param name="param">变量ID</param>
        /// <returns>变量JSON</returns>
        JToken GetVariable(string param);

        /// <summary>
        /// 根据父ID，获取变量
        /// </summary>
        /// <param name="param">父ID</param>
        /// <returns>变量JSON</returns>
        JToken GetVariableByParentId(string param);
    }
}
