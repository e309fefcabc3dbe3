/*
 * Obsolete contract declaring GetDevicePosition, string in and token out; uses draw warnings.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;
    using System;

    [Obsolete]
    public interface IPU620DevicePositionARemoter
    {
        #region 方法

        JToken GetDevicePosition(string param);

        #endregion
    }
}
