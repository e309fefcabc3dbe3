/*
 * Declares GetStatus, which takes a JSON token and returns one.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IPU730DeviceActiveAARemoter
    {
        #region 方法

        JToken GetStatus(JToken param);

        #endregion
    }
}
