/*
 * Declares GetCheckBitList, which takes no input and returns a JSON array.
 */
namespace ValriNia.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IModBusCheckBitConfigService
    {
        #region 方法

        JArray GetCheckBitList();

        #endregion
    }
}
