/*
 * Declares GetETH, which takes a string and returns a JSON token.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface ICI610ETHAFRemoter
    {
        #region 方法

        JToken GetETH(string param);

        #endregion
    }
}
