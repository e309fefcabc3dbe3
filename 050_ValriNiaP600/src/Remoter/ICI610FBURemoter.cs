/*
 * Declares BetchUpgradeFirmware, which takes a JSON token and returns nothing.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface ICI610FBURemoter
    {
        #region 方法

        void BetchUpgradeFirmware(JToken param);

        #endregion
    }
}
