/*
 * Declares GetFile, mapping a string parameter to a JSON token, the same signature as the CI610
 * actuator contract.
 */
namespace ValriNia.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkCI610UpgradeFileABusinessService
    {
        #region 方法

        /// <summary>
        /// 获取固件文件
        /// </summary>
        /// <param name="param">描述参数</param>
        /// <returns></returns>
        JToken GetFile(string param);

        #endregion
    }
}
