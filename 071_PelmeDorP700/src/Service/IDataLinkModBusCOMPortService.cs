/*
 * Declares adding, flushing and deleting ModBus COM ports, each either as a whole list or one at a
 * time. Only the single add returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 数据链路层COM口服务。
    /// </summary>
    public interface IDataLinkModBusCOMPortService
    {
        void AddPortList(JToken param, JArray portJArray);
        string AddPort(JToken param, JToken portJToken);

        /// <summary>
        /// Flushing takes the same JToken parameter as adding, but list flushing takes no separate
        /// port array.
        /// </summary>
        void FlushPortList(JToken param);
        void FlushPort(JToken param, JToken portJToken);

        void DeletePortList(string param);
        void DeletePort(string param);
    }
}
