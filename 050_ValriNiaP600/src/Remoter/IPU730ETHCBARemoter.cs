/*
 * Declares UpdateETHList, which takes a JSON token and returns a bool.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IPU730ETHCBARemoter
    {
        #region 方法

        bool UpdateETHList(JToken param);

        #endregion
    }
}
