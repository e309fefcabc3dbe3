/*
 * Declares GetGroupByName, which takes a string and returns a JSON token.
 */
namespace ValriNia.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IChannelGroupAAHardwareReader
    {
        #region 方法

        JToken GetGroupByName(string param);

        #endregion
    }
}
