using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 组重复服务
    /// </summary>
    public interface IGlobalGroupRepeatService
    {
        /// <summary>
        /// 检查数据库是否存在命名相同的组
        /// </summary>
        /// <param name="param">待校验的组</param>
        /// <returns></returns>
        bool Check(JToken param);
    }
}
