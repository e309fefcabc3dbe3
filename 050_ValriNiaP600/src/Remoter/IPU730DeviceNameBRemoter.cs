/*
 * Declares UpdateDeviceName, which takes a JSON token and returns nothing.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IPU730DeviceNameBRemoter
    {
        #region 方法

        void UpdateDeviceName(JToken param);

        #endregion
    }
}
