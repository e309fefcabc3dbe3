/*
 * Declares GetDeviceDetail, which takes a string and returns a JSON token.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IPU730DeviceDetailARemoter
    {
        #region 方法

        JToken GetDeviceDetail(string param);

        #endregion
    }
}
