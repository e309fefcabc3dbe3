using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量重复服务
    /// </summary>
    public interface IGlobalVariableRepeatService
    {
        /// <summary>
        /// 检查数据库是否存在命名相同的变量
        /// </summary>
        /// <param name="param">待校验的变量</param>
        /// <returns></returns>
        bool Check(JToken param);
    }
}
