using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Serial变量受管对象的配置信息服务的接口
    /// </summary>
    public interface IDataLinkSiemensPLCVariableService
    {
        /// <summary>
        /// 添加列表
        /// </summary>
        /// <param name="addVariableListParam"></param>
        /// <param name="variableJArray"></param> 
        /// <returns></returns>
        void AddVariableList(JToken addVariableListParam, JArray variableJArray);

        /// <summary>  
        /// 添加
        /// </summary>
        /// <param name="addVariableParam"></param> 
        /// <param name="variableJToken"></param>
        /// <returns></returns>
        void AddVariable(JToken addVariableParam, JToken variableJToken);

        /// <summary>
        /// 删除VariableList
        /// </summary>
        /// <param name="param"></param>
        void DeleteVariableList(string param);

    }



}
