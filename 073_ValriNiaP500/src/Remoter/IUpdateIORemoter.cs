/*
 * Declares UpdateIO, which takes a JSON parameter and returns no result.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Remoter
{
    public interface IUpdateIORemoter
    {
        /// <summary>
        /// 更新设备IO数据
        /// </summary>
        void UpdateIO(JToken param);
    }
}
