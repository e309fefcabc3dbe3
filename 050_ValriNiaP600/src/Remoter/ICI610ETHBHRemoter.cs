/*
 * Declares UpdateETH on a JSON token; unlike sibling CI610 UpdateETH contracts, it returns no
 * bool.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 更新ETH
    /// </summary>
    public interface ICI610ETHBHRemoter
    {
        #region 方法

        void UpdateETH(JToken param);

        #endregion
    }
}
