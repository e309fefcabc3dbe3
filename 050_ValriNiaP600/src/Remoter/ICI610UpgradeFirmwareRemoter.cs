/*
 * Declares UpgradeFirmware, which takes a JSON token and returns nothing.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface ICI610UpgradeFirmwareRemoter
    {
        #region 方法

        void UpgradeFirmware(JToken param);

        #endregion
    }
}
