/*
 * Obsolete contract declaring GetETH, string in and token out.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;
    using System;

    [Obsolete]
    public interface IPU620ETHAAGRemoter
    {
        #region 方法

        JToken GetETH(string param);

        #endregion
    }
}
