/*
 * Declares a parameterless call that returns the user's global variables as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface ISessionCALVOMEXGlobalVariable2Service
    {
        /// <summary>
        /// 获取用户自定义的全局变量列表
        /// </summary>
        JArray GetVariableList();
    }
}
