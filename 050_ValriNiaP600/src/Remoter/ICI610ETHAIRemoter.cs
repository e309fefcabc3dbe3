/*
 * Declares GetName, which takes a string and returns a JSON token.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface ICI610ETHAIRemoter
    {
        #region 方法

        JToken GetName(string param);

        #endregion
    }
}
