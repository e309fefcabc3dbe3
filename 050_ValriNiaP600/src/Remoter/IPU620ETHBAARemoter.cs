/*
 * Declares GetMACAddress, which takes a string and returns a JSON token.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IPU620ETHBAARemoter
    {
        #region 方法

        JToken GetMACAddress(string param);

        #endregion
    }
}
