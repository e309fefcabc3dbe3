/*
 * Declares UpdateETH, which takes a JSON token and returns a bool.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IPU620ETHBBFRemoter
    {
        #region 方法

        bool UpdateETH(JToken param);

        #endregion
    }
}
