/*
 * Declares parsing an address string into JSON fields, and turning a JSON token back into a
 * string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMCGSProModBusAddressResolver
    {
        /// <summary>
        /// 解析人机界面PLC地址
        /// </summary>
        /// <param name="param">PLC地址</param>
        /// <returns>{IOType:"0x..",Register:0,Bit:-1,StartPort:0,EndPort:0,Byte:0,EndByte:0}</returns>
        JToken Resolve(string param);

        /// <summary>
        /// Goes the opposite way in type to Resolve: from a JSON token to a string.
        /// </summary>
        string Merge(JToken param);
    }
}
