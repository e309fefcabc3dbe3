/*
 * Declares UpdateETHList on a JSON token, returning nothing rather than a bool.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IPU620ETHCBCRemoter
    {
        #region 方法

        void UpdateETHList(JToken param);

        #endregion
    }
}
