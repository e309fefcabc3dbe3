using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量观察接口
    /// </summary>
    public interface ITransportCALVOMEXGlobalVariableService
    {
        /// <summary>
        /// 根据变量获取变量ID
        /// </summary>
        /// <param name="param">需获取id的变量描述json（name groupId dataId）</param>
        /// <returns>-1：变量组替换；>0：变量在组内的ID</returns>
        int GetVariableId(JToken param);
        /// <summary>
        /// 根据变量ID获取变量
        /// </summary>
        /// <param name="param">变量ID</param>
        /// <returns></returns>
        JToken GetVariableById(int param);
        /// <summary>
        /// 根据变量名称获取变量
        /// </summary>
        /// <param name="param">变量名称</param>
        /// <returns></returns>
        JToken GetVariableByName(string param);
    }
}
