/*
 * Declares Activate, which takes a JSON token and returns one.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface ICI610DeviceActiveBRemoter
    {
        #region 方法

        JToken Activate(JToken param);

        #endregion
    }
}
