/*
 * Declares a parameterless read that returns the variable list as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface ISessionCALVOMEXGlobalVariableService
    {
        /// <summary>
        /// 获取变量列表
        /// </summary>
        /// <returns></returns>
        JArray GetVariableList();
    }
}
