/*
 * Declares GetIO, which takes a JSON parameter and returns a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Remoter
{
    public interface IGetIORemoter
    {
        /// <summary>
        /// 获取设备IO数据
        /// </summary>
        JToken GetIO(JToken param);
    }
}
