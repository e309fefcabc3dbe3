/*
 * Declares GetDeviceLog, which takes a JSON token and returns nothing.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IPU620DeviceLogRemoter
    {
        #region 方法

        void GetDeviceLog(JToken param);

        #endregion
    }
}
