/*
 * Obsolete contract declaring UpdateIPAddress, token in and bool out; uses draw warnings.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;
    using System;

    [Obsolete]
    public interface IPU730ETHBBCRemoter
    {
        #region 方法

        bool UpdateIPAddress(JToken param);

        #endregion
    }
}
