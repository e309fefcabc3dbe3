/*
 * Declares GetMACAddress, which takes a string and returns a JSON token.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface ICI610ETHAARemoter
    {
        #region 方法

        JToken GetMACAddress(string param);

        #endregion
    }
}
